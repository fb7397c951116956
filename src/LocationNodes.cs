/*
 * Keeps the list of nodes registered in this location and offers views of it filtered by type,
 * fraction and lock state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LocationNodes : LocationBase {
	
	private List<LocationNode> locationNodes = new List<LocationNode>();

	public void RegisterNode (LocationNode node) {
		// No duplicate check: a node added twice is listed twice, and each UnRegisterNode call
		// removes one entry.
		locationNodes.Add(node);
	}

	public void UnRegisterNode (LocationNode node) {
		if (locationNodes.Contains(node)) {
			locationNodes.Remove(node);
		}
	}

	/// <summary>
	/// Returns the list itself, so callers see later registrations.
	/// </summary>
	public IEnumerable<LocationNode> GetAllNodes () {
		return locationNodes;
	}

	/// <summary>
	/// Where is lazy, so lock state is read during enumeration, and registering or unregistering
	/// while enumerating throws.
	/// </summary>
	public IEnumerable<LocationNode> GetAllFreeNodes () {
		return locationNodes.Where(ln => !ln.IsLocked());
	}

	public IEnumerable<LocationNode> GetAllNodesOfType (LocationNodeType nodeType) {
		return locationNodes.Where(ln => ln.nodeType == nodeType);
	}

	public IEnumerable<LocationNode> GetAllFreeNodesOfType (LocationNodeType nodeType) {
		return locationNodes.Where(ln => ln.nodeType == nodeType && !ln.IsLocked());
	}

	public IEnumerable<LocationNode> GetAllFreeNodesOfTypeAndFraction (LocationNodeType nodeType, ActorFraction fraction) {
		return locationNodes.Where(ln => ln.nodeType == nodeType && ln.fraction == fraction && !ln.IsLocked());
	}

}
