/*
 * Class-level attribute that carries a hide flag and a replacement context text, both fixed when
 * the attribute is constructed.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class ActionAttribute : Attribute {

	public ActionAttribute(bool HideNode, string ReplacedContextText) {
		hide = HideNode;
		contextText = ReplacedContextText;
	}

	public bool hide { get; private set; }

	public string contextText { get; private set; }
}
