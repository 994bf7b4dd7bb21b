/*
 * Moves this object along an arc from sunrise to sunset over 3 seconds by slerping both positions
 * relative to a center one unit below their midpoint. With sunrise (-5,0,0) and sunset (5,0,0),
 * the center is (0,-1,0) and the halfway point is about (0,4.1,0).
 */
using UnityEngine;

public class CZ_Slerp : MonoBehaviour {
    public Transform sunrise;
    public Transform sunset;
    private float mTurnDuration = 3;
    private float mTurnTimer = 0;

    void Update()
    {
        Vector3 center = (sunrise.position + sunset.position) * 0.5F;
        // 设置日月轨迹中心点在一个比较低的地方
        center -= new Vector3(0, 1, 0);
        // 开始位置点，sunrise距离中心的点是起始点
        Vector3 start = sunrise.position - center;
        // 结束位置点，sunset距离中心的点是结束点
        Vector3 end = sunset.position - center;

        transform.position = Vector3.Slerp(start, end, this.mTurnTimer / this.mTurnDuration);
        transform.position += center;

        this.mTurnTimer += Time.deltaTime;
    }

}
