/*
 * Location-base subtype with no members of its own.
 */
using UnityEngine;

public class LocationActors : LocationBase {

}
