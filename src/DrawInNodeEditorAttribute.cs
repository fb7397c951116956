/*
 * A field-only attribute that attaches a description string to each marked field.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field)]
public class DrawInNodeEditorAttribute : Attribute {
	public string description;
	public DrawInNodeEditorAttribute (string description) {
		this.description = description;
	}
}
