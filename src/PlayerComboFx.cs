/*
 * Draws a ring of combo markers, each a sprite with a child particle system, around the object
 * this component sits on. AddCombo spawns a marker and respaces the ring; AddCombo and
 * RefreshCombo both restart one shared timer, which FixedUpdate uses to fade every marker and
 * speed up its orbit. ClearCombo only flags markers, which FixedUpdate then slides to the centre
 * and destroys, while ClearComboAux destroys them at once. Start must run first, since the colours
 * come from GameLogic.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerComboFx : MonoBehaviour {


	private class ComboObject
	{
		public GameObject comboObject;
		public SpriteRenderer spriteRenderer;
		public ParticleSystem particleSystem;
		public float rotationSpeed;
		public float lerpTime;
		public bool isFlaggedForDestroy;
	};

	private List<ComboObject> comboList = new List<ComboObject>();
	private float comboDuration;
	/// <summary>
	/// Shared by all markers; comboTimer/comboDuration is the life fraction that FixedUpdate turns
	/// into alpha and orbit speed.
	/// </summary>
	private float comboTimer;
	private float destroyLerpDuration = 0.15f;
	private float baseRotationSpeed = 90;
	private GameLogic gameLogic;

	// Use this for initialization
	void Start ()
	{
		gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}

	public void AddCombo( float _comboDuration, Color _mellonColor)
	{
		comboDuration = _comboDuration;
		comboTimer = 0;

		GameObject pointObject = (GameObject)Instantiate(Resources.Load("Effects/ComboPointFx"), Vector3.zero, Quaternion.identity);
		pointObject.transform.parent = this.transform;
        pointObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        GameObject pointSystemObject = (GameObject)Instantiate(Resources.Load("Effects/ComboPointFxPE"), Vector3.zero, Quaternion.identity);
        pointSystemObject.transform.parent = pointObject.transform;
		pointSystemObject.transform.localScale = Vector3.one;
		pointSystemObject.transform.localPosition = new Vector3(0,0,0.01f);


		// UpdateRotations moves the existing markers to slots 2..Count+1 and returns the slot
		// step, which puts the new marker in slot 1; with two markers the step is 120, they go to
		// 240 and 360 degrees and the new one to 120, measured clockwise from straight up at
		// radius 1.5.
		float rotation = UpdateRotations();
		pointObject.transform.localPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad * rotation)*1.5f,Mathf.Cos(Mathf.Deg2Rad * rotation)*1.5f, -0.089f);

		ComboObject combo = new ComboObject();
		combo.comboObject = pointObject;
		combo.rotationSpeed = baseRotationSpeed;
        combo.spriteRenderer = pointObject.GetComponent<SpriteRenderer>();
		combo.particleSystem = pointSystemObject.GetComponent<ParticleSystem>();
		comboList.Add(combo);

		if( _mellonColor.r > 0.99f && _mellonColor.g > 0.99f &&  _mellonColor.b > 0.99f) //if it's white
		 	combo.spriteRenderer.color = gameLogic.GetRandomColor(0.8f, 1.0f); // a bit brighter
		else
			combo.spriteRenderer.color = new Color(_mellonColor.r, _mellonColor.g, _mellonColor.b, combo.spriteRenderer.color.a);

		EmitParticles();
		
	}


	public void RefreshCombo(bool _onlyUpdate, Color _mellonColor)
	{	
		comboTimer = 0;
		EmitParticles();

		if(_onlyUpdate == false) //no colour change in score mode as not all backgrounds will have the correct looking colour when they are transitioned
		 	RefreshColors (_mellonColor);
	}

	private void RefreshColors(Color _mellonColor)
	{
		// Each colour moves one step towards the oldest marker and the newest marker takes the new
		// colour; the alpha copied here lasts only until FixedUpdate rewrites it.
		for(int i = 0 ; i < comboList.Count-1 ; i++)
		{
			comboList[i].spriteRenderer.color = comboList[i+1].spriteRenderer.color;
		}

		comboList[comboList.Count-1].spriteRenderer.color = _mellonColor;
	}


	public void UpdateColor(Color _color)
	{
		foreach(ComboObject combo in comboList)
			combo.spriteRenderer.color = new Color(_color.r, _color.g, _color.b, combo.spriteRenderer.color.a);
	}

	private void EmitParticles()
	{
		Color backColor = gameLogic.GetBackgroundColor();
		// The background colour with a quarter of its saturation (0.8 becomes 0.2) is used as the
		// particle start colour of every marker.
		HSBColor hsbC = HSBColor.FromColor(backColor);
		hsbC.s *= 0.25f;
		backColor = HSBColor.ToColor(hsbC);

		foreach(ComboObject combo in comboList)
		{
			combo.particleSystem.startColor = backColor;
			combo.particleSystem.Play ();			
		}
	}

	public void ClearCombo()
	{
		foreach(ComboObject combo in comboList)
		{
			combo.isFlaggedForDestroy = true;
			combo.lerpTime = 0;
		}
	}

	public void ClearComboAux()
	{
		foreach(ComboObject combo in comboList) 
		{
			GameObject.Destroy(combo.comboObject);

		}
		comboList.Clear();
	}

	private void FixedUpdate()
	{
		if(comboList.Count < 1)
			return;

		comboTimer += Time.deltaTime;
		// Removals are applied after the loop, since removing from comboList inside the foreach
		// would break the enumeration.
		List<ComboObject> deleteList = new List<ComboObject>();

		float lifeTime = comboTimer/comboDuration;
		
		foreach(ComboObject comboObject in comboList)
		{
			// Alpha is 1.1 minus the life fraction, so it is 0.6 at half the duration and 0 at 1.1
			// times it; orbit speed rises from 90 to 210 degrees per second over the duration.
			comboObject.spriteRenderer.color = new Color(comboObject.spriteRenderer.color.r, comboObject.spriteRenderer.color.g, comboObject.spriteRenderer.color.b, 1.1f-lifeTime);
			comboObject.rotationSpeed = baseRotationSpeed + 120*lifeTime;
			if(comboObject.isFlaggedForDestroy == false)
			{
				comboObject.comboObject.transform.RotateAround(transform.position, Vector3.forward, comboObject.rotationSpeed * Time.deltaTime);
				// RotateAround also turns the marker itself, so its rotation is reset to keep the
				// sprite upright.
				comboObject.comboObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			}
			else
			{
				comboObject.lerpTime += Time.deltaTime;
				float lerpLifeTime = comboObject.lerpTime/destroyLerpDuration;
				// The lerp fraction reaches 1 after 0.15 seconds, when the marker is destroyed and
				// queued for removal.
				comboObject.comboObject.transform.localPosition = Vector3.Lerp(comboObject.comboObject.transform.localPosition, new Vector3(0,0,-0.089f), lerpLifeTime);
				if(lerpLifeTime >= 1)
				{
					GameObject.Destroy(comboObject.comboObject);
					deleteList.Add(comboObject);
				}
			}
		}

		foreach(ComboObject comboObject in deleteList)
		{
			comboList.Remove(comboObject);
		}
	}

	private float UpdateRotations()
	{
		float rotation = 0;
		if(comboList.Count > 0)
		{
			// Integer division: with six existing markers the step is 360/7 = 51, not 51.43.
			rotation = 360/(comboList.Count+1);

			int i = 1;
			foreach(ComboObject comboObject in comboList)
			{
				i++;
				if(comboObject.isFlaggedForDestroy == false)
				{
					comboObject.comboObject.transform.localPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad * (rotation*i))*1.5f, Mathf.Cos(Mathf.Deg2Rad * (rotation*i))*1.5f, comboObject.comboObject.transform.localPosition.z);
				}
			}
		}

		return rotation;
	}


	public void UpdateRotationsAux()
	{
		if(comboList.Count > 0)
		{
			// Spreads all Count markers over the full circle with no free slot; with three the
			// step is 120 and slots 2..4 give 240, 360 and 480 (that is 120) degrees.
			float rotation = 360/(comboList.Count);
		
			int i = 1;
			foreach(ComboObject comboObject in comboList)
			{
				i++;
				if(comboObject.isFlaggedForDestroy == false)
				{
					comboObject.comboObject.transform.localPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad * (rotation*i) )*1.5f, Mathf.Cos(Mathf.Deg2Rad * (rotation*i) )*1.5f, comboObject.comboObject.transform.localPosition.z);
				}
			}
		}
	}

}
