/*
 * Extension helpers for Unity UI: button and toggle listener wiring that adds a click sound, and
 * text helpers that swap spaces for non-breaking spaces and force rich-text size tags to 16.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public static class UnityCompentsExt
{
    static Regex reg = new Regex("size=(.+)");
    /// <summary>
    /// Each call clears listeners added earlier in code, so the button keeps only the latest
    /// handler; the sound plays after the handler unless audioId is 0.
    /// </summary>
    public static void AddListener(this Button btn,UnityAction call,int audioId = 3)
    {
        UnityAction click = ()=> {
            call?.Invoke();
            if(audioId != 0){
                AudioController.Instance.SoundPlay(SoundDataManager.Instance.GetSound(audioId).sound);
            }
        };
        // Unity's bool conversion also treats a destroyed button as missing, and then nothing is
        // wired.
        if(btn){
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(click);
        }
        
    }
    /// <summary>
    /// Unlike the button version this appends, so calling it twice runs both handlers; sound 3
    /// plays each time.
    /// </summary>
    public static void AddListener(this Toggle toggle,UnityAction<bool> call,string audioName = "Audio/tongyongdianji")
    {
        UnityAction<bool> click = (b)=> {
            call?.Invoke(b);
            AudioController.Instance.SoundPlay(SoundDataManager.Instance.GetSound(3).sound);
        };
        if(toggle){
            toggle.onValueChanged.AddListener(click);
        }else{
            Debug.LogError("toggle  组件为null");
        }
    }

    public static void SetValue(this Text text,string value){
        if(text){
            if(value == null){
                Debug.LogError("value  为null");
                return;
            }
            // Non-breaking spaces keep Text from wrapping lines at these spaces.
            if(value.Contains(" ")){
                value = value.Replace(" ","\u00A0");
            }
            if(value.Contains("<size=")){
                // The greedy pattern replaces everything from <size= to the end of the line:
                // a<size=40>b</size> becomes a<size=16.
                value = Regex.Replace(value,"<size=(.+)", "<size=16");
            }
            text.text = value;
        }
    }


    public static string GetValue(this InputField input){
        if(!input){
            return null;
        }
        string str = input.text;
        if(!string.IsNullOrEmpty(str)){
            // Case-insensitive and without the < in the pattern, so any size= text in the input is
            // cut to size=16 through the end of the line.
            str = Regex.Replace(str,"size=(.+)", "size=16",RegexOptions.IgnoreCase);
            if(str.Contains(" ")){
                str = str.Replace(" ","\u00A0");
            }
            if(str.Contains("<size=")){
                str = Regex.Replace(str,"size=(.+)", "size=16",RegexOptions.IgnoreCase);
            }
        }
        return str;
    }
    /// <summary>
    /// Null or empty input gives an empty string; otherwise only the space swap is done, with no
    /// size rewrite.
    /// </summary>
    public static string GetValue(string value){
        if(string.IsNullOrEmpty(value)){
            return "";
        }
        var result = "";
        if(value.Contains(" ")){
            result = value.Replace(" ","\u00A0");
        }else{
            result = value;
        }
        return result;
    }
}
