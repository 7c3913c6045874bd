/*
 * Turns a transform smoothly toward a target's level direction. ChangeTarget stores the current
 * and target rotations and derives a lerp speed from the angle between them. Rotate_Func, called
 * once per frame, then advances lerp_tm at per_second_rotate degrees per second.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 平滑转向
/// </summary>
public class RatateSmooth
{
    private Transform _tf;
    private Vector3 _target;
    private Quaternion raw_rotation;
    private Quaternion lookat_rotation;

   
    private float per_second_rotate = 180f; //每秒旋转的角度


    float lerp_speed;
    float lerp_tm;


    public RatateSmooth(Transform tf,float per_second_rotate)
    {
        _tf = tf;
        this.per_second_rotate = per_second_rotate;
    }

    public void ChangeTarget(Vector3 target, bool immediately = false)
    {
        _target = target;

        if (!immediately)
        {
            Init_Rotate();
        }
        else
        {
            lerp_tm = 1;
            // Turns only around the vertical axis first, then aims fully at the target; the full aim
            // is what Rotate_Func keeps.
            _tf.LookAt(new Vector3(_target.x, _tf.position.y, _target.z));
            _tf.LookAt(target);
            lookat_rotation = _tf.rotation;
            raw_rotation = lookat_rotation;
        }
    }

    void Init_Rotate()
    {
        raw_rotation = _tf.rotation;

        // The target's height is replaced by the transform's own, so the computed turn is about
        // the vertical axis only.
        _tf.LookAt(new Vector3(_target.x, _tf.position.y, _target.z));

        lookat_rotation = _tf.rotation;
        // LookAt is only used to compute lookat_rotation; restoring raw_rotation means nothing
        // visibly turns until Rotate_Func runs.
        _tf.rotation = raw_rotation;


        float angle = Quaternion.Angle(raw_rotation, lookat_rotation);
        // E.g. a 90° turn at 180°/s gives speed 2, finishing in 0.5 s; an angle of 0 gives an
        // infinite speed, so the next call lands on the target.
        lerp_speed = per_second_rotate / angle;
        lerp_tm = 0;
    }




    public void Rotate_Func()
    {



        lerp_tm += Time.deltaTime * lerp_speed;
        _tf.rotation = Quaternion.Lerp(raw_rotation, lookat_rotation, lerp_tm);


        if (lerp_tm >= 1)
        {
            _tf.rotation = lookat_rotation;
        }



    }




}
