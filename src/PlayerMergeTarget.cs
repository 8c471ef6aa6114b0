/*
 * Uses a trigger collider below a character to record what it overlaps. The overlap is stored as
 * mergeTarget or moveTarget on the grandparent's PlayerController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMergeTarget : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // This keeps the trigger from reacting to its own parent's collider.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), transform.parent.GetComponent<Collider2D>());

    }

    void FixedUpdate()
    {

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // OnTriggerStay2D runs once for each overlapping collider, so the last collider handled in
        // a step decides the targets. Any non-"Player" overlap clears mergeTarget.
        if (other.gameObject.tag == "MergeTargetCollider")
        {
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), other.gameObject.GetComponent<Collider2D>());
        }
        //和Player碰撞：則為合體對像
        if (other.gameObject.tag == "Player")
        {
            transform.parent.parent.GetComponent<PlayerController>().mergeTarget = other.gameObject;
        }
        else
        {
            transform.parent.parent.GetComponent<PlayerController>().mergeTarget = null;
        }
        //和集合點碰撞：則為移動對像
        if (other.gameObject.tag == "MoveHere")
        {
            transform.parent.parent.GetComponent<PlayerController>().moveTarget = other.transform.parent.gameObject;
        }
        //和垃圾桶碰撞：則為消滅對像
        else if (other.gameObject.tag == "RubbishBin")
        {
            // A bin overlap points moveTarget at the object named "icon_rubbish_bin", not at the
            // collider that was touched.
            transform.parent.parent.GetComponent<PlayerController>().moveTarget = GameObject.Find("icon_rubbish_bin");
        }
        //碰撞為空
        else
        {
            transform.parent.parent.GetComponent<PlayerController>().moveTarget = null;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving any collider clears only mergeTarget. moveTarget keeps its last value until the
        // next stay.
        transform.parent.parent.GetComponent<PlayerController>().mergeTarget = null;
    }
}
