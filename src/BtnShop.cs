/*
 * Makes the attached Button open the shop dialog when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShop : MonoBehaviour
{
    #region Methods
    private void Awake()
    {
        if (!gameObject.GetComponent<Button>())
        {
            return;
        }

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            UIShop.Show();
        });
    }
    #endregion
}
