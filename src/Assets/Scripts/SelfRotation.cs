using UnityEngine;

public class SelfRotation : MonoBehaviour
{

    public float rotateSpd;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        RectTransform tempUITransform = GetComponent<RectTransform>();
        tempUITransform.localRotation = tempUITransform.localRotation * Quaternion.Euler(0, 0, rotateSpd);
    }
}
