/*
 * Makes the attached Button open the app's own store page through the market URI scheme, built
 * from Application.identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnRate : MonoBehaviour
{
    #region Methods
    private void Awake()
    {
        if (!gameObject.GetComponent<Button>())
        {
            return;
        }

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Application.OpenURL("market://details?id=" + Application.identifier);
        });
    }
    #endregion
}
