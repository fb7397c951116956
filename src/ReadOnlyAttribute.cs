/*
 * Marker attribute with no members, used on LocationNode.currentOwner.
 */
using UnityEngine;
using MeltaRa.CustomAttributes;

public class ReadOnlyAttribute : PropertyAttribute {
	
}
