/*
 * Displays selectable dice values as up to six face sprites, tinted in Start by the colour tag of
 * the owning piece. AddOption fills slots in order and ShowOptions displays them after hiding
 * every other "options" object. Zero local scale marks the hidden state: showing detaches this
 * object and lays out options by count, while hiding reattaches it to the parent saved in Start.
 */
using UnityEngine;

public class DiceOptionController : MonoBehaviour
{
	public SpriteRenderer[] options;
	public Sprite[] faces;
	public Material[] colorMaterials;
	public int optionCount;
	public Transform parent;
	public Sprite bgForTwo;
	public Sprite bgForThree;

	public Vector3[] two;
	public Vector3[] three;
	public Vector3[] four;


	// Use this for initialization
	void Start()
	{
		optionCount = 0;
		parent = transform.parent;
		ClearOptions();
		SetMaterials();
	}

	public void SetMaterials()
	{
		// GetComponentInParent also checks this object itself; a tag matching none of the four
		// leaves the current material unchanged.
		if (GetComponentInParent<PolygonCollider2D>().gameObject.tag == "bluepiece")
		{
			GetComponent<SpriteRenderer>().material = colorMaterials[0];
		}

		if (GetComponentInParent<PolygonCollider2D>().gameObject.tag == "greenpiece")
		{
			GetComponent<SpriteRenderer>().material = colorMaterials[1];
		}
		if (GetComponentInParent<PolygonCollider2D>().gameObject.tag == "redpiece")
		{
			GetComponent<SpriteRenderer>().material = colorMaterials[2];
		}
		if (GetComponentInParent<PolygonCollider2D>().gameObject.tag == "yellowpiece")
		{
			GetComponent<SpriteRenderer>().material = colorMaterials[3];
		}
	}

	public int GetOptionsCount()
	{
		return optionCount;
	}
	public void ClearOptions()
	{
		// Expects options to hold at least six entries.
		for (var a = 0; a < 6; a++)
		{
			options[a].gameObject.SetActive(false);
			print("cleared");
		}
		optionCount = 0;
	}
	public void AddOption(int num)
	{
		// num is a 1-based face value, so num 3 shows faces[2] in the next free slot.
		options[optionCount].sprite = faces[num - 1];
		options[optionCount].gameObject.SetActive(true);
		print(num + " " + options[optionCount].gameObject.activeInHierarchy);
		optionCount++;
	}

	public bool ShowOptions()
	{
		// This acts as a toggle: when hidden it shows the options, otherwise it hides them and
		// returns true; false means it was hidden with at most one option.
		if (gameObject.transform.localScale == Vector3.zero)
		{
			//hide all other options
			var obj = GameObject.FindGameObjectsWithTag("options");
			foreach (var ob in obj)
				ob.GetComponent<DiceOptionController>().HideOptions();
			//show options for current selected piece
			if (optionCount > 1)
			{
				SetOrientation();
				//make this empty
				gameObject.transform.parent = null;
				gameObject.transform.localScale = new Vector3(0.9375f, 0.9375f, 0.9375f);
				return true;

			}
			return false; //no options displayed so no more function for this turn
		}
		else
		{
			HideOptions();
			return true;
		}
	}

	public void HideOptions()
	{
		// Only reattaches to the parent saved in Start if ShowOptions detached it.
		if (gameObject.transform.parent == null)
		{
			gameObject.transform.SetParent(parent);
		}
		gameObject.transform.localScale = Vector3.zero; //just hide it
		gameObject.transform.localPosition = new Vector3(0, 5.85f, 0);
	}

	public void SetOrientation()
	{
		// One or two options use the two layout, three use three, and more use four, which then
		// needs at least optionCount entries.
		if (optionCount <= 2)
		{
			for (var s = 0; s < optionCount; s++)
				options[s].gameObject.transform.localPosition = two[s];
		}
		else if (optionCount == 3)
		{
			for (var s = 0; s < optionCount; s++)
				options[s].gameObject.transform.localPosition = three[s];
		}
		else
		{
			for (var s = 0; s < optionCount; s++)
				options[s].gameObject.transform.localPosition = four[s];
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
