// The host's scene-building helpers: what the Unity editor's scene and prefab files hold,
// made in code. Objects made inside a scene builder belong to that scene; made anywhere
// else they are prefab assets.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    public static Text Txt(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        Text t = Obj(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
    {
        Image image = Obj(name, parent, x, y).AddComponent<Image>();
        if (sprite != null) image.sprite = new Sprite(sprite);
        return image;
    }

    // A button wired to its handler, as the scene's onClick would be.
    public static Button Btn(string name, GameObject parent, UnityAction onClick, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Animator Anim(GameObject go, string defaultState = "")
    {
        Animator animator = go.AddComponent<Animator>();
        animator.defaultState = defaultState;
        return animator;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, string tag = null, int layer = 0)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return box;
    }

    public static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i);
        return sprites;
    }

    // The drag of a scrolled list, as its ScrollRect and EventTrigger would do it.
    public static void Drag(GameObject area, RectTransform panel, float width, float height, UnityAction beginDrag, UnityAction endDrag)
    {
        PanelDrag drag = area.AddComponent<PanelDrag>();
        (drag.panel, drag.width, drag.height, drag.beginDrag, drag.endDrag) = (panel, width, height, beginDrag, endDrag);
    }

    // A placeholder effect or notice: an empty object that removes itself after a while.
    public static GameObject Vfx(string name, float lifeTime = 1f)
    {
        GameObject go = Obj(name);
        go.AddComponent<AutoDestroy>().lifeTime = lifeTime;
        return go;
    }
}

// Stands in for the particle systems and animations that remove an effect when it has played.
public class AutoDestroy : MonoBehaviour
{
    public float lifeTime = 1f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}

// Stands in for the ScrollRect and the EventTrigger of a scrolled list: a press inside the
// area begins a drag, the panel follows the pointer, the release ends the drag.
public class PanelDrag : MonoBehaviour
{
    public RectTransform panel;
    public float width, height;
    public UnityAction beginDrag, endDrag;
    bool held;
    float lastX;

    void Update()
    {
        Vector3 m = Input.mousePosition, c = transform.position;
        if (Input.GetMouseButtonDown(0) && Mathf.Abs(m.x - c.x) < width / 2 && Mathf.Abs(m.y - c.y) < height / 2)
        {
            held = true;
            beginDrag();
        }
        else if (held && Input.GetMouseButton(0)) panel.anchoredPosition += new Vector2(m.x - lastX, 0);
        else if (held)
        {
            held = false;
            endDrag();
        }
        lastX = m.x;
    }
}

// What a closing animation keys at its end: the object goes hidden.
public class HideAtAnimationEnd : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
