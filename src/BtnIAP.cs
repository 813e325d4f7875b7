/*
 * Makes the attached Button open the in-app purchase dialog when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnIAP : MonoBehaviour
{
    #region Methods
    private void Awake()
    {
        if (!gameObject.GetComponent<Button>())
        {
            return;
        }

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            UIIAP.Show();
        });
    }
    #endregion
}
