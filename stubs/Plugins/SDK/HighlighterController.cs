// Stand-in for the Highlighting System package's sample HighlighterController: gives its object a Highlighter to drive.
using UnityEngine;
using HighlightingSystem;

public partial class HighlighterController : MonoBehaviour
{
	protected Highlighter h;

	protected void Awake()
	{
		h = GetComponent<Highlighter>();
		if (h == null) h = gameObject.AddComponent<Highlighter>();
	}

	protected void Start() { }
}
