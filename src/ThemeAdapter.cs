/*
 * Creates numberToCreate prefab copies under this transform on Start, then scrolls the list to the
 * top.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeAdapter : MonoBehaviour
{
	public GameObject prefab;

	public ScrollRect scrollRect;

	public int numberToCreate;

	private void Start()
	{
		Populate();
		scrollRect.verticalNormalizedPosition = 1f;
	}

	private void Update()
	{
	}

	private void Populate()
	{
		for (int i = 0; i < numberToCreate; i++)
		{
			Instantiate(prefab, transform);
		}
	}
}
