using UnityEngine;

public class Icon : MonoBehaviour {

    // Shows the icon of that name from Resources/icon; a name with no art shows none.
    public void Loadicon(string name)
    {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("icon/" + name);
    }
}
