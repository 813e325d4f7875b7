/*
 * Plays intro and outro animations for a UI panel. On enable it adds a Mask to the first child and
 * creates a transparent "Block" image child that can intercept clicks. It then plays "animIn" and
 * keeps the block active for that clip's length. OutAnimation enables the block and plays
 * "animOut". The length getters let callers wait for either clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// Animator whose controller must contain clips named "animIn" and "animOut" for the animations
    /// and lengths to work.
    /// </summary>
    public Animator animatorTemplate;
    #endregion

    #region Fields
    /// <summary>
    /// Created once and reused on later enables. Because the Image on it receives UI raycasts, it
    /// catches clicks while active.
    /// </summary>
    private GameObject block = null;
    #endregion

    #region Methods
    private void OnEnable()
    {
        AddComponent();
    }

    void AddComponent()
    {
        if (transform.childCount <= 0)
        {
            return;
        }

        // Adds the Mask only if missing, so the first child clips its content without a duplicate
        // component on re-enable.
        if (!transform.GetChild(0).gameObject.GetComponent<Mask>())
        {
            transform.GetChild(0).gameObject.AddComponent<Mask>();
        }

        if (block == null)
        {
            block = new GameObject("Block");
            // Made a child of this panel. As the last sibling added, it is drawn above the other
            // children.
            block.transform.SetParent(transform, true);
            block.AddComponent<Image>();
            block.GetComponent<Image>().color = Color.clear;
        }
        InAnimation();
    }

    void SetBlock(bool isStatus)
    {
        if (block == null)
        {
            return;
        }

        if (isStatus)
        {
            block.SetActive(true);
        }
        else
        {
            block.SetActive(false);
        }
    }

    /// <summary>
    /// Waits the given time, then sets the block's active state. InAnimation uses it to release
    /// input when the intro ends.
    /// </summary>
    IEnumerator OnBlock(float time, bool isStatus)
    {
        yield return new WaitForSeconds(time);
        SetBlock(isStatus);
    }

    public void InAnimation()
    {
        // Requires the block, the animator and at least one clip, so calling it before
        // AddComponent has created the block does nothing.
        if (block == null || animatorTemplate == null || animatorTemplate.runtimeAnimatorController.animationClips.Length == 0)
        {
            return;
        }

        for (int i = 0; i < animatorTemplate.runtimeAnimatorController.animationClips.Length; i++)
        {
            if (animatorTemplate.runtimeAnimatorController.animationClips[i].name.Equals("animIn"))
            {
                animatorTemplate.Play("animIn");
                float time = animatorTemplate.runtimeAnimatorController.animationClips[i].length;

                SetBlock(true);
                // The block is switched on now and switched off after the clip's length, so clicks
                // are caught only while the intro plays.
                StartCoroutine(OnBlock(time, false));
            }
        }
    }

    public void OutAnimation()
    {
        if (block == null || animatorTemplate == null || animatorTemplate.runtimeAnimatorController.animationClips.Length == 0)
        {
            return;
        }

        for (int i = 0; i < animatorTemplate.runtimeAnimatorController.animationClips.Length; i++)
        {
            if (animatorTemplate.runtimeAnimatorController.animationClips[i].name.Equals("animOut"))
            {
                // The block is turned on but not off here. Input stays caught until something else
                // deactivates it or the panel is hidden.
                SetBlock(true);
                animatorTemplate.Play("animOut");
            }
        }
    }

    /// <summary>
    /// Returns the "animIn" clip length in seconds, starting from 1 and multiplying by the match.
    /// It returns 1 when there is no animator or no clip of that name.
    /// </summary>
    public float GetInLength()
    {
        float time = 1f;
        if (animatorTemplate != null && animatorTemplate.runtimeAnimatorController.animationClips.Length != 0)
        {
            for (int i = 0; i < animatorTemplate.runtimeAnimatorController.animationClips.Length; i++)
            {
                if (animatorTemplate.runtimeAnimatorController.animationClips[i].name.Equals("animIn"))
                {
                    time *= animatorTemplate.runtimeAnimatorController.animationClips[i].length;
                }
            }
        }
        return time;
    }

    /// <summary>
    /// Same as GetInLength but for "animOut". It also returns 1 when the clip is not found.
    /// </summary>
    public float GetOutLength()
    {
        float time = 1f;
        if (animatorTemplate != null && animatorTemplate.runtimeAnimatorController.animationClips.Length != 0)
        {
            for (int i = 0; i < animatorTemplate.runtimeAnimatorController.animationClips.Length; i++)
            {
                if (animatorTemplate.runtimeAnimatorController.animationClips[i].name.Equals("animOut"))
                {
                    time *= animatorTemplate.runtimeAnimatorController.animationClips[i].length;
                }
            }
        }
        return time;
    }
    #endregion
}
