/*
 * Rename panel: it fills the input with the current player name, asks the server for candidate
 * names when the random button is pressed, and sends the typed name on confirm. Both requests go
 * through NetManager with callbacks. The name stored in MainGameData changes only when the
 * change-name callback runs, while the panel closes right away.
 */
using System;
using Proto.Cat;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RenameUI : MonoBehaviour
{
    [SerializeField]
    private Button btn_confirm;
    [SerializeField]
    private Button btn_random;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_close2;
    // Start is called before the first frame update
    void Start()
    {
        // Both close buttons only hide the panel; the AddListener extension replaces any listener
        // added earlier in code and plays the default click sound.
        btn_close.AddListener(() => {
            Close();
        });

        btn_close2.AddListener(() => {
            Close();
        });

        
       btn_confirm.AddListener(()=>{

           // The request takes the input text exactly as typed, with no trimming or filtering
           // here.
           ChangeName.Types.Request msg = new ChangeName.Types.Request()
           {
               Name = inputField.text,
           };

            NetManager.Instance.SendMessageToServer("player/change-name",msg, delegate (UnityWebRequest response) {
                // The parsed response is not kept; the local name is set from the request, not
                // from anything in the response.
                ChangeName.Types.Response.Descriptor.Parser.ParseFrom(response.downloadHandler.data);
                MainGameData.Instance.PlayerName = msg.Name;
            }, null);

            // Close runs straight after the send, before the callback, so the panel hides without
            // waiting for the server.
            Close();
       });

        inputField.text = MainGameData.Instance.PlayerName;
        nameText.horizontalOverflow = HorizontalWrapMode.Wrap;
        btn_random.AddListener(RandomName);
    }

    public void Close(){
        gameObject.SetActive(false);
    }

    public void Open(){
        gameObject.SetActive(true);
    }

    private void RandomName(){
        Proto.Cat.RandomName.Types.Request msg = new Proto.Cat.RandomName.Types.Request();
        NetManager.Instance.SendMessageToServer("player/random-name", msg,delegate(UnityWebRequest response) {
            Proto.Cat.RandomName.Types.Response nameResponse = Proto.Cat.RandomName.Types.Response.Descriptor.Parser.ParseFrom(response.downloadHandler.data) as Proto.Cat.RandomName.Types.Response;
            // Random.Range with int bounds excludes the upper bound, so with 5 names the index
            // runs from 0 to 4.
            int ran = UnityEngine.Random.Range(0,nameResponse.Names.Count);
            inputField.text = nameResponse.Names[ran];
        }, null);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
