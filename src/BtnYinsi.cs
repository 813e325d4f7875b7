/*
 * Hooks the Button on the same object so a click asks the Android bridge singleton to show the
 * privacy policy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnYinsi : MonoBehaviour
{
    Button btn;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnBtnClick);
    }

    private void OnBtnClick()
    {
        CSharpCallAndroid.Instance.ShowPrivacy();
    }
}
