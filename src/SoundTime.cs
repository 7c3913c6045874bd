/*
 * Animated level bar: the image fill moves between random targets from 0 to 1, rising at speedUp
 * and falling at speedDown units per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundTime : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private float speedUp = 10;
    [SerializeField]
    private float speedDown = 10;

    private float fillAmount;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A new target is drawn only when the fill has exactly reached the last one, which
        // MoveTowards guarantees; with speedUp 10, going from 0 to 1 takes 0.1 s.
        if(image.fillAmount == fillAmount){
           fillAmount = UnityEngine.Random.Range(0f,1f);
        }

        image.fillAmount = Mathf.MoveTowards(image.fillAmount,fillAmount,Time.deltaTime * (image.fillAmount > fillAmount ? speedDown : speedUp));
    }
}
