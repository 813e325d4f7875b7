/*
 * Static helpers that set a Rigidbody2D's body type, gravity scale, velocity or rotation. Every
 * helper first returns without effect when the body is null. The class is an abstract
 * MonoBehaviour, but all of its shown members are static and are called with the body as a
 * parameter.
 */
using UnityEngine;

public abstract class Body2DEffector : MonoBehaviour
{
    /// <summary>
    /// 姿態(不可放進Update，只能執行單次程式碼使用)
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="type">姿態種類</param>
    public static void ChangeType(Rigidbody2D body2D, BodyType type)
    {
        if (body2D == null)
        {
            return;
        }
        // Maps the game's BodyType onto Unity's RigidbodyType2D; any other value leaves the body
        // as it is.
        switch (type)
        {
            case BodyType.Dynamic: body2D.bodyType = RigidbodyType2D.Dynamic; break;
            case BodyType.Kinematic: body2D.bodyType = RigidbodyType2D.Kinematic; break;
            case BodyType.Static: body2D.bodyType = RigidbodyType2D.Static; break;
        }
    }
    /// <summary>
    /// 重力
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="gravity">重力</param>
    public static void ChangeGravity(Rigidbody2D body2D, float gravity)
    {
        if (body2D == null)
        {
            return;
        }
        body2D.gravityScale = gravity;
    }
    /// <summary>
    /// 反射
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="reflectKind">反射種類</param>
    /// <param name="power">力度</param>
    public static void Reflect(Rigidbody2D body2D, ReflectKind reflectKind, float power)
    {
        if (body2D == null)
        {
            return;
        }
        // Replaces one velocity component with power, taking its sign from the direction, and
        // keeps the other component. For example, velocity (3, -8) with TopToBottom and power 5
        // gives (3, -5).
        switch (reflectKind)
        {
            case ReflectKind.TopToBottom: body2D.velocity = new Vector2(body2D.velocity.x, -power); break;
            case ReflectKind.LeftToRight: body2D.velocity = new Vector2(power, body2D.velocity.y); break;
            case ReflectKind.RightToLeft: body2D.velocity = new Vector2(-power, body2D.velocity.y); break;
            case ReflectKind.BottomToTop: body2D.velocity = new Vector2(body2D.velocity.x, power); break;
        }
    }
    /// <summary>
    /// 鎖定
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="vector">鎖定向量種類</param>
    public static void Constraints(Rigidbody2D body2D, Vector vector)
    {
        if (body2D == null)
        {
            return;
        }
        switch (vector)
        {
            // All zeroes velocity and resets rotation. X and Y each zero one axis, and Z only
            // resets rotation. Rotation is set through the transform, not through
            // Rigidbody2D.rotation.
            case Vector.All:
                body2D.velocity = new Vector2(0, 0);
                body2D.transform.rotation = Quaternion.identity; 
                break;
            case Vector.X: body2D.velocity = new Vector2(0, body2D.velocity.y); break;
            case Vector.Y: body2D.velocity = new Vector2(body2D.velocity.x, 0); break;
            case Vector.Z: body2D.transform.rotation = Quaternion.identity; break;
        }
    }
    /// <summary>
    /// 施力方向
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="direction">方向</param>
    /// <param name="power">力度</param>
    public static void Velocity(Rigidbody2D body2D, Vector2 direction, float power)
    {
        if (body2D == null)
        {
            return;
        }
        // direction is not normalized, so the speed is its length times power: (3, 4) with power 2
        // gives (6, 8), a speed of 10.
        body2D.velocity = direction * power;
    }
    /// <summary>
    /// 施力方向
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="vector">施力方向</param>
    /// <param name="power">力度</param>
    public static void Velocity(Rigidbody2D body2D, Vector vector, float power)
    {
        if (body2D == null)
        {
            return;
        }
        switch (vector)
        {
            // All sets both components to power, which moves the body diagonally: power 4 gives
            // (4, 4), a speed of about 5.66.
            case Vector.All: body2D.velocity = new Vector2(power, power); break;
            case Vector.X: body2D.velocity = new Vector2(power, body2D.velocity.y); break;
            case Vector.Y: body2D.velocity = new Vector2(body2D.velocity.x, power); break;
        }
    }
    /// <summary>
    /// 施力
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="powerX">X方向力度</param>
    /// <param name="powerY">Y方向力度</param>
    public static void Velocity(Rigidbody2D body2D, float powerX, float powerY)
    {
        if (body2D == null)
        {
            return;
        }
        body2D.velocity = new Vector2(powerX, powerY);
    }
    /// <summary>
    /// 限制最大速度
    /// </summary>
    /// <param name="body2D">物件</param>
    /// <param name="max">最大</param>
    public static void ClampVelocity(Rigidbody2D body2D, float max)
    {
        if (body2D == null)
        {
            return;
        }
        // Each axis is clamped on its own, so the total speed can reach max times √2. With max 10,
        // velocity (15, -12) becomes (10, -10).
        if (body2D.velocity.x >= max)
        {
            body2D.velocity = new Vector2(max, body2D.velocity.y);
        }
        else if (body2D.velocity.x <= -max)
        {
            body2D.velocity = new Vector2(-max, body2D.velocity.y);
        }

        if (body2D.velocity.y >= max)
        {
            body2D.velocity = new Vector2(body2D.velocity.x, max);
        }
        else if (body2D.velocity.y <= -max)
        {
            body2D.velocity = new Vector2(body2D.velocity.x, -max);
        }
    }
    /// <summary>
    /// 刪除
    /// </summary>
    /// <param name="body2D">物件</param>
    public static void Destroy(Rigidbody2D body2D)
    {
        if (body2D == null)
        {
            return;
        }
        // Destroys only the Rigidbody2D component, not its GameObject; Unity carries it out at the
        // end of the frame.
        Object.Destroy(body2D);
    }
}
