/*
 * Runs a skins screen. Start wires the close and purchase buttons, shows gold, and fills each slot
 * under child 3 with its arrow sprite, white and clickable when unlocked and black otherwise.
 * Picking a slot selects it in GameController and redraws every border. Buying costs skinPrice and
 * unlocks and selects a random locked skin. The code depends on fixed child indices: buttons 0 and
 * 1, transform children 3 and 4, and the parent's child 6.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinsInterface : MonoBehaviour
{
    public Sprite rectFull;
    public Sprite rectEmpty;
     
    public static int skinPrice = 200;
    public Text goldText; 
    void Start() { 
        Button[] buttons = GetComponentsInChildren<Button>();
        // GetComponentsInChildren returns buttons in hierarchy order, and index 0 closes while
        // index 1 purchases.
        buttons[0].onClick.AddListener(onClose);
        buttons[1].onClick.AddListener(onPurchase);

        Text goldText = transform.GetChild(4).GetComponent<Text>();
        goldText.text = "$"+GameController.instance.getCurrentGold();

        Transform skinsSlots = transform.GetChild(3);
        for(int i = 0; i < skinsSlots.childCount; i++) {
            Transform slot = setSelectedRect(skinsSlots, i);
            Image objImg = slot.GetChild(0).GetComponent<Image>();
            objImg.sprite = GameController.instance.arrowSprites[i];

            Dictionary<int, bool> unlockedSkins = GameController.instance.getUnlockedSkins();
            if(unlockedSkins[i]) {
                objImg.color = Color.white;
                // This guard keeps Start from adding a second Button to a slot that already has
                // one.
                if(slot.gameObject.GetComponent<Button>() == null) {
                    Button btn = slot.gameObject.AddComponent(typeof(Button)) as Button;
                    // Copying i gives each listener its own index, because a lambda that captured
                    // the for variable would see its final value.
                    int copy = i;
                    btn.onClick.AddListener(() => onSelectSkin(skinsSlots, copy));
                }
            } else {
                objImg.color = Color.black;
            }
        }
    }

    public void onSelectSkin(Transform skinsSlots, int skin) {
        GameController.instance.selectSkin(skin);
        // The sound index is skin plus 10, so skin 2 plays sounds[12].
        SoundMananger.instance.Play(skin+10);
        for(int i = 0; i < skinsSlots.childCount; i++) {
            setSelectedRect(skinsSlots,i);
        }
    }

    /// <summary>
    /// Gives slot i the rectFull border when it is the selected skin and rectEmpty otherwise, then
    /// returns the slot so Start can fill its icon.
    /// </summary>
    private Transform setSelectedRect(Transform skinsSlots, int i) {
        Debug.Log(skinsSlots);
        Transform slot = skinsSlots.GetChild(i);
        Image border = slot.GetComponent<Image>();
        if(GameController.instance.getCurrentSelectedSkin() == i) {
           border.sprite = rectFull;
        } else {
           border.sprite = rectEmpty;
        }
        return slot;
    }

    private void onPurchase() { 
        GameController.instance.changeGold(-skinPrice);
        goldText.text = "$"+GameController.instance.getCurrentGold();
        unlockSkin();
    }

    public void unlockSkin() {
        // The int overload excludes the upper bound, so rand falls in 0 to Count-1.
        int rand = Random.RandomRange(0, GameController.instance.arrowSprites.Count);
        Dictionary<int,bool> unlockedSkins = GameController.instance.getUnlockedSkins();
        if(unlockedSkins[rand] == false) {
            GameController.instance.unlockSkin(rand);
            Transform skinsSlots = transform.GetChild(3);

            Transform replaceSlot = skinsSlots.GetChild(rand);
            replaceSlot.DOPunchScale(new Vector2(1.5f,1.5f), 1f);
            Image objImg = replaceSlot.GetChild(0).GetComponent<Image>();
            objImg.color = Color.white;

            Button btn = replaceSlot.gameObject.AddComponent(typeof(Button)) as Button;
            btn.onClick.AddListener(() => onSelectSkin(skinsSlots, rand));
            GameController.instance.selectSkin(rand);
            for(int i = 0; i < skinsSlots.childCount; i++) {
                setSelectedRect(skinsSlots,i);
            }
            SoundMananger.instance.Play(rand + 10);
        } else {
            // An already unlocked pick retries by recursion, which ends only while some skin is
            // still locked; canPurchaseSkin checks this before the button is enabled.
            unlockSkin();
        }
    }

    private int getTotalUnlocked() {
        int total = 0;
         Dictionary<int, bool> unlockedSkins = GameController.instance.getUnlockedSkins();
        // Reads the keys 0 to Count-1, and a key missing from that range throws
        // KeyNotFoundException.
        for(int i =0; i < unlockedSkins.Count; i++){
            if(unlockedSkins[i]) total++;
        }
        return total;
    }
    private void onClose() {
        gameObject.SetActive(false);
        // When the parent's child 6 is active, its BlackListInterface is re-initialised after this
        // panel closes.
        if(transform.parent.GetChild(6).gameObject.activeInHierarchy) {
            transform.parent.GetChild(6).gameObject.GetComponent<BlackListInterface>().initInterface();
        }
    }
    
    public bool canPurchaseSkin() {
        return GameController.instance.getCurrentGold() >= skinPrice && getTotalUnlocked() < GameController.instance.arrowSprites.Count;
    }

    void Update()
    {
        // This runs every frame, so the purchase button follows gold and unlock changes wherever
        // they come from.
        Button[] buttons = GetComponentsInChildren<Button>();
        buttons[1].interactable = canPurchaseSkin();
    }
}
