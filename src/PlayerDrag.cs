/*
 * Lets the player press this object's collider and drag it under the pointer, unless the game is
 * paused. On press it first checks that the parent's animator is not in the "char00_create" state.
 * It then sets isDrag, plays "gameplay_slog_movehere" on each active child of slogs, and shows the
 * merge icon on other characters of the same playerLevel. On release it returns the object to its
 * local origin, idles the slogs and hides the icons. While isDrag is set, each frame moves the
 * object to the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerDrag : MonoBehaviour
{
    public bool isDrag = false;
    MainGame maingame;
    public GameObject MargeTarget;
    GameObject slogs;

    // Use this for initialization
    void Start()
    {
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        slogs = GameObject.Find("slogs");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!maingame.isPause)
            {
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (GetComponent<Collider2D>().OverlapPoint(touchPos))
                {
                    // A press made while the creation animation is playing is ignored, so the
                    // object cannot be dragged then.
                    if (!transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("char00_create"))
                    {
                        isDrag = true;
                        foreach (Transform i in slogs.transform)
                        {
                            if (i.gameObject.activeSelf)
                            {
                                i.GetComponent<Animator>().Play("gameplay_slog_movehere");
                            }
                        }
                        GameObject CharacterDummy = GameObject.Find("Characters_dummy");
                        foreach (Transform i in CharacterDummy.transform)
                        {
                            // Characters whose char00 child is being dragged are skipped. The rest
                            // get the icon only when their level equals this parent's level.
                            if (!i.transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
                            {
                                if (transform.parent.GetComponent<PlayerController>().playerLevel == i.GetComponent<PlayerController>().playerLevel)
                                    i.GetComponent<PlayerController>().IconMargeShow(transform.parent.GetComponent<PlayerController>().playerLevel);

                            }
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!maingame.isPause)
            {
                // Every instance runs this on any release, not just the one being dragged, so all
                // of them reset their position.
                isDrag = false;
                transform.localPosition = new Vector3(0, 0, 0);
                foreach (Transform i in slogs.transform)
                {
                    if (i.gameObject.activeSelf)
                    {
                        i.GetComponent<Animator>().Play("gameplay_slog_idle");
                    }

                }
                GameObject CharacterDummy = GameObject.Find("Characters_dummy");
                foreach (Transform i in CharacterDummy.transform)
                {
                    // Characters whose char00 is still flagged as dragging keep their icon.
                    if (!i.transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
                    {
                        i.GetComponent<PlayerController>().IconMargeHide();
                    }
                }
            }
        }
        if (isDrag)
        {
            Vector3 tempPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The object sits 0.2 below the pointer at a fixed z of -9. For example, a pointer at
            // world (1, 2) places it at (1, 1.8, -9).
            transform.position = new Vector3(tempPos.x, tempPos.y - 0.2f, -9);

        }
    }
}
