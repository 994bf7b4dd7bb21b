/*
 * Turns this object to face a target. Update runs only Turn2_Slerp, and the three other variants
 * are not called. The variants differ in their starting point: an instant LookRotation, the
 * current forward or rotation each frame, or the forward captured in Start. Each uses t = elapsed
 * time over a 10 second duration.
 */
using UnityEngine;

public class CZ_QuaterTest : MonoBehaviour
{
    public Transform target;
    private float mTurnDuration = 10;
    private float mTurnTimer = 0;

    // Use this for initialization
    void Start()
    {
        turn4_from = transform.forward;
    }

    // Update is called once per frame
    void Update()
    {
        Turn2_Slerp();
    }


    void Turn1_No_Slerp()
    {
        Vector3 dir = target.position - transform.position;

        transform.rotation = Quaternion.LookRotation(dir);
    }

    void Turn2_Slerp()
    {
        Vector3 dir = target.position - transform.position;
        // Starting from the current forward each frame makes the turn ease out faster than t alone
        // suggests; Vector3.Slerp clamps t, so after 10 s the forward snaps to the target
        // direction.
        Vector3 forward = Vector3.Slerp(transform.forward, dir, this.mTurnTimer / this.mTurnDuration);
        transform.rotation = Quaternion.LookRotation(forward, transform.up);
        Debug.Log("------forward: " + forward +
                  " ======transform.rotation: " + transform.rotation);
        this.mTurnTimer += Time.deltaTime;
    }

    void Turn3_Slerp()
    {
        Vector3 dir = target.position - transform.position;

        Quaternion _quater = Quaternion.LookRotation(dir);  //累积旋转节点会错误

        transform.rotation = Quaternion.Slerp(transform.rotation, _quater, this.mTurnTimer / this.mTurnDuration);

        this.mTurnTimer += Time.deltaTime;
    }

    Vector3 turn4_from;
    void Turn4_Slerp()
    {
        Vector3 dir = target.position - transform.position;//10 0 10

        // Because the starting forward is fixed, the sweep is proportional to elapsed time.
        Vector3 forward = Vector3.Slerp(turn4_from, dir, this.mTurnTimer / this.mTurnDuration);
        transform.rotation = Quaternion.LookRotation(forward, transform.up);
        Debug.Log("------forward: " + forward +
                  " ======transform.rotation: " + transform.rotation);
        this.mTurnTimer += Time.deltaTime;
    }
}
