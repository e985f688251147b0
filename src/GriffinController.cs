/*
 * Makes the object react when a collider tagged arrow_head enters its trigger: it plays a sound,
 * restarts its frame animation and hops in place.
 */
using UnityEngine;
using DG.Tweening;

public class GriffinController : MonoBehaviour
{
    private DNFrameAnimation frameAnimation;
    void Start()
    {
        frameAnimation = GetComponent<DNFrameAnimation>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if( collision.tag == "arrow_head" ) {
            DNSoundManager.GetInstance().PlaySound("griffin", 0.4f);
            frameAnimation.GotoAndPlay(1);
            // Finishing any running tween first makes each new jump start from the resting
            // position.
            transform.DOComplete();
            transform.DOLocalJump(transform.localPosition, 18, 1, 0.4f);
        }
    }
}
