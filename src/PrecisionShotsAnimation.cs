/*
 * Plays an overlay that shows two arrows and a text, shakes the text, slides the red arrow to
 * fitSpot's x and swaps the green arrow to openSprite, then fades the panel out and hides
 * everything. Start records the red arrow's position and the green arrow's sprite so that each
 * later play can reset them first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PrecisionShotsAnimation : MonoBehaviour {
    public Image greenArrow;
    public Image redArrow;

    public Sprite openSprite;
    public Transform fitSpot;
    
    public Text text;

    private Vector3 defaultPos;
    private Sprite defaultSprite;
    
    private void Start() {
        defaultPos = redArrow.transform.position;
        defaultSprite = greenArrow.sprite;
    }
    public void play() {
        // defaultSprite stays null until Start runs, so a play before Start leaves the current
        // position and sprite as they are.
        if(defaultSprite != null) {
            redArrow.transform.position = defaultPos;
            greenArrow.sprite = defaultSprite;
        }

        SoundMananger.instance.Play("PrecisionShot");

        redArrow.gameObject.SetActive(true);
        greenArrow.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        
        text.transform.DOShakeScale(0.5f, 1f, 10, 90f, true);

        DOVirtual.DelayedCall(0.7f,() => {
            greenArrow.sprite = openSprite;
            SoundMananger.instance.Play("ArrowStack");
        });

        // Timeline from the call: the text shakes from 0 to 0.5s, the arrow moves from 0.5 to
        // 0.8s, the sprite swaps at 0.7s, and the fade-out runs from 1.3 to 1.6s.
        redArrow.transform.DOMoveX(fitSpot.transform.position.x, 0.3f)
            .SetDelay(0.5f)
            .OnStart(() => {
                SoundMananger.instance.Play("Woosh");
            });
        
        // A near-instant fade to zero, after which the panel is activated and faded up to 0.8
        // alpha over 0.2s.
        GetComponent<Image>().DOFade(0, 0.01f)
            .OnComplete(() => {
                gameObject.SetActive(true);
                GetComponent<Image>().DOFade(0.8f,0.2f);
             }
            );
        // At 1.3s this hides the arrows and the text at once, then deactivates the panel when the
        // 0.3s fade ends.
        GetComponent<Image>().DOFade(0, 0.3f)
            .SetDelay(1.3f)
            .OnComplete(() => gameObject.SetActive(false))
            .OnStart(() => {
                    redArrow.gameObject.SetActive(false);
                    greenArrow.gameObject.SetActive(false);
                    text.gameObject.SetActive(false);
                });
    }
}
