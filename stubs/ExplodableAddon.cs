// Stand-in for the base of the 2D explosion asset's add-ons: the asset's component hands each
// add-on the fragments it has cut.
using System.Collections.Generic;
using UnityEngine;

public abstract class ExplodableAddon : MonoBehaviour
{
    public abstract void OnFragmentsGenerated(List<GameObject> fragments);
}
