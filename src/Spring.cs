/*
 * Makes a bouncy spring that plays an animation and a sound on every collision, then scales the
 * hitting body's velocity by reflect. The first time the player hits it, it saves a swing-tutorial
 * flag and shows the gameplay tutorial one second later.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// Values above 1 speed up whatever bounces off, and values below 1 slow it down.
    /// </summary>
    public float reflect = 1.15f;
    #endregion

    #region Private Components
    private Animator mThisAnimator;
    private Animator ThisAnimator
    {
        get
        {
            if (gameObject.GetComponent<Animator>())
            {
                mThisAnimator = gameObject.GetComponent<Animator>();
            }
            return mThisAnimator;
        }
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Tutorial
    /// </summary>
    private void Tutorial()
    {
        // Clears any other pending Tutorial invokes so that the tutorial shows once per
        // scheduling.
        CancelInvoke("Tutorial");
        UIGamePlay.Show();
        Dialog<UIGamePlay>.Instance.Tutorial();
    }
    /// <summary>
    /// Animation
    /// </summary>
    private void Animation()
    {
        if (ThisAnimator == null)
        {
            return;
        }

        ThisAnimator.Play("animCollision");
    }

    private void Sound()
    {
        if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null)
        {
            return;
        }

        var audiosManager = AudiosManager.Instance;
        var soundsManager = Singleton<SoundsManager>.Instance;
        audiosManager.Play(AudioKind.Effect, soundsManager.sfxSpring, false);

    }
    /// <summary>
    /// On collision enter 2d
    /// </summary>
    /// <param name="other">collision 2d </param>
    private void OnCollisionEnter2D(Collision2D other)
    {
        Animation();
        Sound();
        if (Singleton<TutorialsManager>.Instance != null)
        {
            var tutorialsManager = Singleton<TutorialsManager>.Instance;
            // Checks the stored flag so the tutorial is scheduled only while isSwing is still
            // false.
            if (other.gameObject.GetComponent<PlayerController>() && !tutorialsManager.GetData().isSwing)
            {
                tutorialsManager.SetData(new TutorialData()
                {
                    isSwing = true
                });
                // Waits one second after the hit before showing the tutorial.
                Invoke("Tutorial", 1f);
            }
        }


        // The colliding object must have a Rigidbody2D. For velocity (4,-6) and reflect 1.15, the
        // new velocity is (4.6,-6.9).
        Rigidbody2D rigid = other.gameObject.GetComponent<Rigidbody2D>();
        rigid.velocity = new Vector2(rigid.velocity.x * reflect, rigid.velocity.y * reflect);
    }
    #endregion

}
