/*
 * On click, flips whether the target object's collider is enabled, if it has one.
 */
using UnityEngine;

public class UIButtonToggleCollider : MonoBehaviour {

    public GameObject target;

    void OnClick()
    {
        if (target && target.collider)
        {
            target.collider.enabled = !target.collider.enabled;
        }
    }
}
