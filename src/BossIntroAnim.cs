/*
 * Plays the boss introduction overlay for the current boss index. The image zooms from scale 12 to
 * 6 while fading in, and the name gets a punch. After 2.3 seconds the backdrop fades out, and the
 * texts, the image and then the overlay itself are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossIntroAnim : MonoBehaviour {

    public Text titleText;
    public Text bossNameText;
    public Image bossImage;
    Vector3 defaultPos;
    Sprite defaultSprite= null;

	// Use this for initialization
	void Start () {
		
	}
    public void play()
    {
        SoundMananger.instance.Play("BossIntro");
        bossImage.sprite = GameController.instance.bossesSprites[GameController.instance.currentBossIdx];
        bossNameText.text = GameController.instance.bossNames[GameController.instance.currentBossIdx];
        bossNameText.gameObject.SetActive(true);
        titleText.gameObject.SetActive(true);
        bossImage.gameObject.SetActive(false);


        // The image stays inactive until this almost instant fade starts, and from 0.1 alpha it
        // fades in fully over one second.
        bossImage.DOFade(0.1f, 0.001f).OnStart(() => bossImage.gameObject.SetActive(true));

        titleText.transform.DOShakeScale(0.5f, 1f, 10, 90, true);

        bossImage.transform.localScale = new Vector3(12, 12, 12);
        bossImage.transform.DOScale(new Vector3(6,6,6), 1f);

        bossImage.DOFade(1f, 1f);
        // The name pops out by up to twice its scale and settles back within one second.
        bossNameText.transform.DOPunchScale(new Vector3(2,2,2),1f,10,1f);

        GetComponent<Image>().DOFade(0f, 0.01f).OnComplete(() =>
                {
                    gameObject.SetActive(true);
                    GetComponent<Image>().DOFade(0.8f, 0.2f);
                    
                });

        // The hiding runs on this tween's start, after the 2.3 s delay, and the object is
        // deactivated when it completes.
        GetComponent<Image>().DOFade(0f, 0.3f).SetDelay(2.3f).OnComplete(() => gameObject.SetActive(false)).OnStart(() =>
        {
            bossNameText.gameObject.SetActive(false);
            titleText.gameObject.SetActive(false);
            bossImage.gameObject.SetActive(false);
        });
    }
	
}
