/*
 * Base class that passes Unity's OnEnable, Update and OnDisable on to the abstract OnAppear,
 * OnCyclic and OnDisappear, which each subclass fills in.
 */
using UnityEngine;

public abstract class ToggleBehaviour : MonoBehaviour
{
    /// <summary>
    /// 出現時
    /// </summary>
    protected abstract void OnAppear();
    /// <summary>
    /// 循環時(放入Update內執行)
    /// </summary>
    protected abstract void OnCyclic();
    /// <summary>
    /// 消失時
    /// </summary>
    protected abstract void OnDisappear();
    private void OnEnable()
    {
        OnAppear();
    }
    private void Update()
    {
        OnCyclic();
    }
    private void OnDisable()
    {
        OnDisappear();
    }
}
