/*
 * Builds rotation routines and picks one per stage. Each MovementRotine turns its Movement steps
 * into one endless, paused DOTween sequence of z rotations on a given transform. MovementRotines
 * rebuilds them all with initAnimations, and getAnimation then draws a random routine whose level
 * range fits, rewinds it and plays it. initAnimations must run first, because the draw indexes the
 * animations list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class Movement{
    /// <summary>
    /// Target z angle, in degrees, for one step.
    /// </summary>
    [Range(-360,360)]
    public  int amount;
    public float duration;
    public float delay;

}

[System.Serializable]
public class MovementRotine {
    public Movement[] movements;

    public  float interval;
    private Sequence animation;

    public Ease ease = Ease.Linear;

    /// <summary>
    /// Level bounds checked by getAnimation; -1 means no bound on that side.
    /// </summary>
    public int minLevel = -1;
    public int maxLevel = -1;

    /// <summary>
    /// Each step rotates to its amount over its duration after its own delay. The steps play in
    /// order, and the whole sequence loops forever, paused until it is chosen.
    /// </summary>
    public void Init(Transform transform, bool isRelative) {

        animation = DOTween.Sequence();
        for (int i = 0; i < movements.Length; i++) {
            Movement m = movements[i];
            Tweener r = transform.DORotate(new Vector3(0,0,m.amount), m.duration, RotateMode.FastBeyond360).SetDelay(m.delay).SetEase(ease);
            animation.Append(r);
            if (isRelative) {
                animation.SetRelative();
            }
        }  
        animation.SetLoops(-1);
        animation.Pause();
    }

    public Sequence getAnimation(){
        return animation;
    } 
    
}

public class MovementRotines : MonoBehaviour
{
    public MovementRotine[] rotines;
    public bool isRelative;
    public static MovementRotines instance;

    public List<Sequence> animations = new List<Sequence>();
    public int testRoutine = -1;
    private void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
        }

    }

    public  void initAnimations(Transform objectToMove){
        
        animations = new List<Sequence>();
        for( int i = 0; i < rotines.Length; i++) {
            MovementRotine r = rotines[i];
            r.Init(objectToMove, isRelative);
            animations.Add(r.getAnimation());
        } 
    }
    /// <summary>
    /// Redraws at random until a routine's range holds totalLevel: with minLevel 6 and maxLevel -1,
    /// level 8 is accepted and level 3 is redrawn. testRoutine replaces the index only after a
    /// fitting draw.
    /// </summary>
    public Sequence getAnimation(int totalLevel){
        
        
        Debug.Log(animations);
        Sequence rotine;
        int idx = Random.Range(0, animations.Count);

        MovementRotine r = rotines[idx];
        if (totalLevel >= r.minLevel || r.minLevel == -1) {
            if (totalLevel <= r.maxLevel || r.maxLevel == -1) {
                if (testRoutine != -1) {
                    idx = testRoutine;
                }
                rotine = animations[idx];
                rotine.Rewind();
                rotine.Play();
                return rotine;
            }
        }

        return getAnimation(totalLevel);
        
    } 
    
}
