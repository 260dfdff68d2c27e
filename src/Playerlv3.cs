using UnityEngine;

/// <summary>
/// A fighter of the cutscene. Its children: 0 the model, which holds the animator, 1 the head point where
/// its icon goes, 2 its body, hidden while it lives, whose child 0 holds the Rigidbody2D.
/// </summary>
public class Playerlv3 : MonoBehaviour {

    public Animator amin;
    public GameObject icon;

    // Game units per second of scaled time.
    public float walkSpeed = 1, runSpeed = 3;

    string moveState;
    float moveSpeed;

    public void OnWaking(bool right)
    {
        Move("walk", right ? walkSpeed : -walkSpeed);
    }

    public void Run(bool right)
    {
        Move("run", right ? runSpeed : -runSpeed);
    }

    void Move(string state, float speed)
    {
        Turning(speed > 0 ? 90 : -90);
        amin.SetTrigger(state);
        moveState = state;
        moveSpeed = speed;
    }

    // The model moves as root motion would, while its animator runs and stays in the walk or run state.
    void Update () {
        if (amin.isActiveAndEnabled && amin.GetCurrentAnimatorStateInfo(0).IsName(moveState))
        {
            amin.transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
        }
    }

    public void Turning(float angle)
    {
        amin.transform.eulerAngles = new Vector3(0, angle, 0);
    }

    public void BackPlayerToPosAminXY()
    {
        Vector3 pos = amin.transform.position;
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        amin.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void Ondie()
    {
        amin.gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
    }

    public void OnDieFocore2D(Vector2 force)
    {
        transform.GetChild(2).GetChild(0).GetComponent<Rigidbody2D>().velocity = force;
    }

    public void CreateIcon()
    {
        icon = new GameObject("icon");
        icon.transform.SetParent(transform.GetChild(1), false);
        icon.AddComponent<SpriteRenderer>();
        icon.AddComponent<Icon>();
    }
}
