using UnityEngine;

public class Uimanager : MonoBehaviour {

    public static Uimanager instance;

    // Hidden until the opening ends; its click calls Story344.instance.Play().
    public GameObject btnPlay;

    private void Awake()
    {
        instance = this;
    }

    public void OnOnCompleteStartStory()
    {
        btnPlay.SetActive(true);
    }
}
