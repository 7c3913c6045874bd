using UnityEngine;
using UnityEngine.UI;
public class MultiText : MonoBehaviour
{
    private int _txtId;
    /// <summary>
    /// A Text whose content is a number is treated as a language id and replaced. The id is kept so
    /// ResetText can reload it.
    /// </summary>
    private void Start()
    {
        var text = GetComponent<Text>();
        if (int.TryParse(text.text, out _txtId))
        {
            text.text = LanguageDataManager.Instance.GetLanguage(_txtId);
        }
    }

    public void ResetText()
    {
        // A text that was not a language id keeps its own content.
        if (_txtId == 0) return;
        GetComponent<Text>().text = LanguageDataManager.Instance.GetLanguage(_txtId);
    }
}
