/*
 * Plays a timed overlay for the boss at GameController.instance.currentBossIdx, showing its sprite
 * and name with title and "defeated" texts. The overlay then fades itself out and deactivates
 * after about 2.6 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class BossDefeatedAnim : MonoBehaviour
{

    public Text titleText;
    public Text bossNameText;
    public Text defeatedText;
    public Image bossImage;
    Vector3 defaultPos;
    Sprite defaultSprite = null;

    // Use this for initialization
    void Start()
    {

    }

    public void play()
    {
        SoundMananger.instance.Play("BossDefeat");
        bossImage.sprite = GameController.instance.bossesSprites[GameController.instance.currentBossIdx];
        bossNameText.text = GameController.instance.bossNames[GameController.instance.currentBossIdx];
        bossNameText.gameObject.SetActive(true);
        titleText.gameObject.SetActive(true);
        defeatedText.gameObject.SetActive(true);
        bossImage.gameObject.SetActive(false);


        // The image is hidden first and then reactivated when this near-instant fade to 0.1 alpha
        // starts, so it does not flash at full opacity before the 1-second fade-in below.
        bossImage.DOFade(0.1f, 0.001f).OnStart(() => bossImage.gameObject.SetActive(true));

        titleText.transform.DOShakeScale(0.5f, 1f, 10, 90, true);

        defeatedText.transform.localScale = new Vector3(0, 0, 0);
        // The text starts at zero scale and grows to full size with an elastic ease, 0.1 s after
        // the title shake begins.
        defeatedText.transform.DOScale(new Vector3(1, 1, 1), 1f).SetDelay(0.1f).SetEase(Ease.InOutElastic);

        bossImage.transform.localScale = new Vector3(12, 12, 12);
        bossImage.transform.DOScale(new Vector3(6, 6, 6), 1f);

        bossImage.DOFade(1f, 1f);
        // A 0.01 s fade to zero resets the backdrop alpha, then its callback activates the overlay
        // and fades the backdrop to 0.8.
        GetComponent<Image>().DOFade(0f, 0.01f).OnComplete(() =>
                {
                    gameObject.SetActive(true);
                    GetComponent<Image>().DOFade(0.8f, 0.2f);

                });

        // After a 2.3 s delay, the texts and image are hidden as soon as this 0.3 s fade starts,
        // and the overlay object is deactivated once it ends.
        GetComponent<Image>().DOFade(0f, 0.3f).SetDelay(2.3f).OnComplete(() => gameObject.SetActive(false)).OnStart(() =>
        {
            bossNameText.gameObject.SetActive(false);
            titleText.gameObject.SetActive(false);
            bossImage.gameObject.SetActive(false);
            defeatedText.gameObject.SetActive(false);
        });
    }

}
