/*
 * Once, 0.1 s after Start, Match resizes rTrans to cover root completely while keeping the
 * width:height aspect, so it overflows root in one direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGroundMatch : MonoBehaviour
{
    [SerializeField]
    private float width = 1920;
    [SerializeField]
    private float height = 1080;
    [SerializeField]
    private RectTransform root;
    [SerializeField]
    private RectTransform rTrans;
	void Start ()
	{
	    Invoke("Match",0.1f);
	}
	
    public void Match()
    {

        Debug.Log(root.rect.width+" "+ root.rect.height);
        // Cross-multiplied aspect test, e.g. root 1600x1200: 1,728,000 <= 2,304,000, so height
        // fills and width becomes 2133.
        if (root.rect.width*height <= root.rect.height*width)//高填充
        {
            rTrans.sizeDelta = new Vector2(root.rect.height*width/height,root.rect.height);
        }
        else
        {
            rTrans.sizeDelta = new Vector2(root.rect.width,root.rect.width*height/width);
        }
    }
}
