/*
 * Collects every fragment list that the exploding code hands over into one static list shared by
 * all instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveExplodedPieces : ExplodableAddon {
    public static List<GameObject> allFragments = new List<GameObject>();
    public override void OnFragmentsGenerated(List<GameObject> fragments) {
        foreach(var obj in fragments) {
            allFragments.Add(obj);
        }
	}
}
