/*
 * Serializable pair of a menu item's root object and function name.
 */
using UnityEngine;
using System;
[Serializable]
public class PopoutMenuItem {
	public GameObject root;
	public string function;
}
