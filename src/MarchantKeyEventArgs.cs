/*
 * Event data for MarchantCalculator.onKeyPress. It names the key type and, where relevant, the
 * key's number and its keyboard column, with both defaulting to 0.
 */
using UnityEngine;
using System;

public class MarchantKeyEventArgs : EventArgs {

	public MarchantKeyType marchantKeyType;
	public byte keyNumber;
	public byte keyDigit;

	public MarchantKeyEventArgs(MarchantKeyType marchantKeyType) : this(marchantKeyType, 0, 0) { } 
	public MarchantKeyEventArgs(MarchantKeyType marchantKeyType, byte keyNumber) : this(marchantKeyType, keyNumber, 0) { } 
	public MarchantKeyEventArgs(MarchantKeyType marchantKeyType, byte keyNumber, byte keyDigit) {
		this.marchantKeyType = marchantKeyType;
		this.keyNumber = keyNumber;
		this.keyDigit = keyDigit;
	}
}
