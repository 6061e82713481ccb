using UnityEngine;

/// <summary>
/// The thrown arrow: it flies from its spot on the pivot toward the wheel's centre, sticks in the
/// wheel, dies on a stuck arrow or an anchor, and picks up gold on its way.
/// </summary>
public class Arrow : MonoBehaviour
{
    public float speed = 25f;
    private bool isFlying;

    /// <summary>
    /// Leaves the pivot, so the arrow flies straight on while the pivot turns.
    /// </summary>
    public void play()
    {
        transform.parent = null;
        isFlying = true;
    }

    private void Update()
    {
        // Its local up pointed at the pivot's centre, which is the wheel's.
        if (isFlying)
        {
            transform.position += transform.up * (speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Only a flying arrow reacts; the stack and the arrow waiting on the pivot are passed over.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isFlying)
        {
            return;
        }

        if (other.name == "Wheel")
        {
            isFlying = false;
            // onCheckLevelClear collects the stuck arrows from the wheel's first child.
            transform.parent = other.transform.GetChild(0);
            GameController.instance.onWhellHit(false, gameObject);
            return;
        }

        Transform holder = other.transform.parent;
        if (holder == null || holder.parent == null || holder.parent.name != "Wheel" || holder.parent.GetChild(0) != holder)
        {
            return;
        }

        if (other.name == "gold")
        {
            other.gameObject.SetActive(false);
            GameController.instance.onGetGold(Random.Range(GameController.instance.minGold, GameController.instance.maxGold + 1));
        }
        else
        {
            isFlying = false;
            GameController.instance.onDead();
        }
    }
}
