/*
 * Slides the message panel toward local Y 500 over 0.3 seconds with DOTween, and destroys it one
 * second after Start.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 游戏消息面板
/// </summary>
public class MessagePanel : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        Invoke("Destroy",1f);
    }
	
	// Update is called once per frame
	void Update ()
	{
	    transform.DOLocalMoveY(500, 0.3f);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
