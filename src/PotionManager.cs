/*
 * Runs a potion-mixing table. Each added unit goes to the slot that matches its colour and that
 * colour's current burner heat, and the slots are compared with recipeList after every addition or
 * catalyst toggle. An exact match with the same catalyst setting empties the table and gives the
 * recipe's token through TokenManager, or plays the wrong-potion effect if the token is already
 * held. Reaching maxPotionSize without a match also empties the table. UpdatePotionVisuals and
 * Update share timing fields that fade the flask segments in and blend their colour.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PotionManager : SerialisationBehaviour
{
	/// <summary>
	/// There is one slot per colour and heat pair. ResetPotionTable fills the list with six
	/// zero-amount entries in a fixed order, and recipe matching and colorWeightingArray rely on
	/// that layout.
	/// </summary>
	public List<PotionIngredient> ingredientCurrent;
	public List<PotionRecipe> recipeList;

	private PotionIngredient bunsenActiveGreen;
	private PotionIngredient bunsenActiveYellow;
	private PotionIngredient bunsenActiveRed;

	/// <summary>
	/// This is the total at which AddPotionPart empties the table when no recipe was completed.
	/// With 5, for example, the fifth unmatched unit resets the table and plays the wrong-potion
	/// effect.
	/// </summary>
	public int maxPotionSize;
	public bool toggleCatalyst;

	public bool showDebugIndicators;
	public SpriteRenderer debugSpritePrototype;
	public ParticleSystem finalPotionPS;
    public ParticleSystem wrongPotionPS;
	public SpriteRenderer[] potionFillSRArray;

	public PotionTube yellowTube;
	public PotionTube greenTube;
	public PotionTube redTube;
	
	public float potionColorChangeDuration = 0.2f;
	
	private float[] colorWeightingArray = new float[6];
	private bool updatingPotionColor;
    /// <summary>
    /// Color.white here means that no colour has been shown yet, so UpdatePotionVisuals sets the
    /// segments directly instead of blending.
    /// </summary>
    private Color previousFinalPotionColor = Color.white;
	private Color finalPotionColor = Color.white;
	
	private float potionColourChangeStartTime;

	private float animatePotionStartTime;
	/// <summary>
	/// Segments below this index have already faded in; only those are recoloured during a blend.
	/// </summary>
	private int animatePotionSegmentIndex;
	private bool animatingPotionIn = true;
	
	private List<SpriteRenderer> debugSpriteIndicator;
	public void ClearPotionDebug()
	{
		if (debugSpriteIndicator != null && debugSpriteIndicator.Count > 0)
		{
			// Walks backwards so that RemoveAt never shifts an entry that is still to be
			// destroyed.
			for (int index = debugSpriteIndicator.Count - 1; index > -1; index--)
			{
				Destroy(debugSpriteIndicator[index].gameObject);
				debugSpriteIndicator.RemoveAt(index);
			}
		}
	}

	public void GeneratePotionDebug()
	{
		ClearPotionDebug();
		debugSpriteIndicator = new List<SpriteRenderer>();

		int numberofIndicators = 0;

		if (showDebugIndicators && debugSpritePrototype != null)
		{
			for (int index = 0; index < ingredientCurrent.Count; index++)
			{
				for (int count = 0; count < ingredientCurrent[index].amount; count++)
				{
					// Stacks one sprite per unit, each 0.3 above the previous one. For example,
					// amounts of 2 and 1 give sprites at 0, 0.3 and 0.6.
					GameObject newSprite = Instantiate(debugSpritePrototype.gameObject, debugSpritePrototype.transform.position + new Vector3(0, numberofIndicators * 0.3f, -0.1f), Quaternion.identity);
					newSprite.transform.SetParent(gameObject.transform);
					newSprite.GetComponent<SpriteRenderer>().color = ingredientCurrent[index].displayColour;
					newSprite.GetComponent<SpriteRenderer>().enabled = true;

					debugSpriteIndicator.Add(newSprite.GetComponent<SpriteRenderer>());
					
					numberofIndicators++;
				}
			}
		}
	}

	public bool GreenBurner
	{
		get {
			return bunsenActiveGreen.hot;
		}
	}

	public bool RedBurner
	{
		get {
			return bunsenActiveRed.hot;
		}
	}

	public bool YellowBurner
	{
		get {
			return bunsenActiveYellow.hot;
		}
	}

	public override bool IsSingleInstance 
	{
		get 
		{
			return false;
		}
	}

	/// <summary>
	/// Toggling the catalyst can complete a recipe on its own, so the recipes are checked again
	/// right away and the flask shows the result.
	/// </summary>
	public void ToggleCatalystPart()
	{
		toggleCatalyst = !toggleCatalyst;

		GeneratePotion();
		UpdatePotionVisuals();
		UpdatePotionSpeed();
	}

	public void ToggleBunsenPart(EPotionColour potionColour)
	{
		switch (potionColour)
		{
			case EPotionColour.Red:
			    bunsenActiveRed.hot = !bunsenActiveRed.hot;
			break;
			case EPotionColour.Green:
			    bunsenActiveGreen.hot = !bunsenActiveGreen.hot;
			break;
			case EPotionColour.Yellow:
			    bunsenActiveYellow.hot = !bunsenActiveYellow.hot;
			break;
		}

		// Only the affected tube is refreshed, and its colour now shows the slot for the new heat
		// state.
		UpdateBunsenVisuals(potionColour);
	}
	
	private void UpdateBunsenVisuals(EPotionColour potionColour, bool animate = true)
	{
		PotionTube tube = null;
		
		if (potionColour == EPotionColour.Yellow)
		{
			tube = yellowTube;
		}
		else if (potionColour == EPotionColour.Green)
		{
			tube = greenTube;
		}
		else
		{
			tube = redTube;
		}
		
		// Picks the slot whose heat matches this burner's current state, so the tube shows the
		// colour that a unit added now would use.
		PotionIngredient ingredient = ingredientCurrent.Find( recipeIngredient => recipeIngredient.potionColour == potionColour && GetBunsenHeatState(potionColour) == recipeIngredient.hot );
		
		if (GetBunsenHeatState(potionColour))
		{
			tube.SetParticlesToFast();
		}
		else
		{
			tube.SetParticlesToSlow();
		}
		
		tube.ChangeColor(ingredient.displayColour, animate);
	}

	public void AddPotionPart(EPotionColour potionColour)
	{
			// The unit goes to the slot for this colour and this burner's heat; for example, a hot
			// red burner adds to the hot red slot.
			int index = ingredientCurrent.FindIndex( recipeIngredient => recipeIngredient.potionColour == potionColour && GetBunsenHeatState(potionColour) == recipeIngredient.hot );
			
			if (index == -1)
			{
				Debug.Log("Error obtaining ingredient Index");
				return;
			}

			PotionIngredient ingredient = ingredientCurrent[index];
			ingredient.amount++;
			ingredientCurrent[index] = ingredient;
			Debug.Log("Added: " + ingredientCurrent[index].potionColour+" "+ (ingredientCurrent[index].hot ? "Hot" : "Cold"));

			// Recipes are checked before the size limit. A match empties the table, so the debug
			// sprite below is skipped and, with a positive maxPotionSize, so is the reset.
			GeneratePotion();

			if (GetTotalCurrentPotionAmount() > 0 && showDebugIndicators)
			{
				// debugSpritePrototype must be set whenever showDebugIndicators is on. The new
				// sprite sits one 0.3 step above the current stack.
				GameObject newSprite = Instantiate(debugSpritePrototype.gameObject, debugSpritePrototype.transform.position + new Vector3(0, debugSpriteIndicator.Count * 0.3f, -0.1f), Quaternion.identity);
				newSprite.transform.SetParent(gameObject.transform);

                newSprite.GetComponent<SpriteRenderer>().enabled = true;
                
				debugSpriteIndicator.Add(newSprite.GetComponent<SpriteRenderer>());
				
				debugSpriteIndicator[debugSpriteIndicator.Count-1].color = ingredientCurrent[index].displayColour;
			}
			
			if (GetTotalCurrentPotionAmount() >= maxPotionSize)
			{
				ResetPotionTable();
                PlayWrongPotionEffect();

				ClearPotionDebug();
			}
			
			UpdatePotionVisuals();
	}

	public void ResetPotionAndTable()
	{
        ResetPotionTable();
		ClearPotionDebug();

		UpdatePotionVisuals(false);
	}

	void UpdatePotionVisuals(bool animatePotionFill = true)
	{
		int totalPotionAmount = GetTotalCurrentPotionAmount();

		if (totalPotionAmount >= 1)
		{
			// Segments and particles are switched on, and the fill animation restarts, only when
			// the flask is non-empty after the empty branch below has hidden finalPotionPS.
			if(!finalPotionPS.gameObject.activeSelf)
			{
				//Enable/disable segments
				for (int index = 0; index < potionFillSRArray.Length; index++)
				{
					NGUITools.SetActive(potionFillSRArray[index].gameObject, true);
				}
				
		        NGUITools.SetActive(finalPotionPS.gameObject, true);
				
				if (animatePotionFill)
				{
					animatePotionSegmentIndex = 0;
					animatingPotionIn = true;
					animatePotionStartTime = Time.realtimeSinceStartup;
				}
			}
			
			finalPotionColor = Color.white;
			
			for (int index = 0; index < ingredientCurrent.Count; index++)
			{
				colorWeightingArray[index] = (float)ingredientCurrent[index].amount / totalPotionAmount;
			}
			
			// Blends from white toward each filled slot in list order, weighted by its share of
			// the total, so later slots pull harder. For example, cold red 1 and cold yellow 1
			// each get a weight of 0.5: the colour goes from white to (1, 0.5, 0.5) after red,
			// then to (1, 0.75, 0.25) after yellow.
			for (int index = 0; index < ingredientCurrent.Count; index++)
			{
				if (ingredientCurrent[index].amount > 0)
				{
					finalPotionColor = Color.Lerp(finalPotionColor, ingredientCurrent[index].displayColour, colorWeightingArray[index]);
				}
			}
			
			// For the first colour after empty, the segments take the colour directly, with alpha
			// 0 when animating so that the fill-in reveals them. Later changes blend in Update
			// instead.
			if (previousFinalPotionColor == Color.white)
			{
				previousFinalPotionColor = finalPotionColor;

				Color newColor = finalPotionColor;
				if(animatePotionFill)
				{
					newColor.a = 0;
				}
				
				for(int index = 0; index < potionFillSRArray.Length; index++)
				{
					potionFillSRArray[index].color = newColor;
				}
			}
			else
			{
				potionColourChangeStartTime = Time.realtimeSinceStartup;
				updatingPotionColor = true;
			}
			
		}
		else if (totalPotionAmount == 0)
		{
			Color whiteClear = new Color(1, 1, 1, 0);
			
			for(int index = 0; index < potionFillSRArray.Length; index++)
			{
				potionFillSRArray[index].color = whiteClear;
				
				NGUITools.SetActive(potionFillSRArray[index].gameObject, false);
			}
			
			NGUITools.SetActive(finalPotionPS.gameObject, false);
			finalPotionPS.Stop();
			previousFinalPotionColor = Color.white;
			updatingPotionColor = false;
			animatePotionFill = false;
		}
	}
	
	private void UpdatePotionSpeed()
	{
		int rate = toggleCatalyst ? 20 : 3;
		
		// EmissionModule is a handle onto the particle system, so writing rate through this local
		// copy changes the live emitter.
		ParticleSystem.EmissionModule newEmission = finalPotionPS.emission;
		ParticleSystem.MinMaxCurve newRate = finalPotionPS.emission.rate;
		newRate.constant = rate;
		
		newEmission.rate = newRate;
	}
	
	void PlayWrongPotionEffect()
	{
		NGUITools.SetActive(wrongPotionPS.gameObject, true);
		wrongPotionPS.Stop();
		wrongPotionPS.Play();
    }

    int GetTotalCurrentPotionAmount()
    {
        int totalAmount = 0; 
        for (int index = 0; index < ingredientCurrent.Count; index++)
        {
            totalAmount += ingredientCurrent[index].amount;
        }

        return totalAmount;
    }
    public bool GetBunsenHeatState(EPotionColour potionColour)
    {
        switch (potionColour)
        {
            case EPotionColour.Red:
                return bunsenActiveRed.hot;
            case EPotionColour.Green:
                return bunsenActiveGreen.hot;
            case EPotionColour.Yellow:
                return bunsenActiveYellow.hot;
        }
	
        return false;
    }

    void LogPotionAmount()
    {
        Debug.Log("CURRENT POTION COMBINATION");
        for (int index = 0; index < ingredientCurrent.Count; index++)
        {
            Debug.Log("Ingredient: " + ingredientCurrent[index].potionColour + " Tempreture: " + ingredientCurrent[index].hot + " Amount: " + ingredientCurrent[index].amount);   
        }
        Debug.Log("END POTION COMBINATION");
    }

    void ResetPotionTable()
    {
        Debug.Log("Resetting Potion Table");
        // Also restores the fixed display colours. Cold slots come first, then hot ones, each in
        // the order red, green, yellow.
        ingredientCurrent.Clear();
        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Red, false, Color.red, 0));
        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Green, false, new Color(0f, 0.75f, 0f), 0));
        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Yellow, false, Color.yellow, 0));

        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Red, true, new Color(0.5f, 0f, 0f), 0));
        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Green, true, new Color(0f, 0.5f, 0f), 0));
        ingredientCurrent.Add(new PotionIngredient(EPotionColour.Yellow, true, new Color(0.5f, 0.5f, 0f), 0));
    }

    void GeneratePotion()
    {
        for (int index = 0; index < recipeList.Count; index++)
        {
			Debug.Log("Checking Recipe for " + recipeList[index].potionToken);
            // Every recipe is checked. Once one matches, the table is emptied, so later recipes
            // see all-zero amounts.
            if (MatchIngredients(recipeList[index], ingredientCurrent))
            {
                Debug.Log("Adding Potion Token");
                ResetPotionTable();
                ClearPotionDebug();

                // A recipe that has already been rewarded still empties the table, but it plays
                // the wrong-potion effect instead of adding its token again.
                if (!TokenManager.instance.HasToken(recipeList[index].potionToken))
                {
                    TokenManager.instance.AddToken(recipeList[index].potionToken);
                }
				else
				{
					PlayWrongPotionEffect();
				}
            }
        }

        LogPotionAmount();
    }

    bool MatchIngredients(PotionRecipe Recipe, List<PotionIngredient> IngredientCurrent)
    {
        bool match = false;

        // Each slot must equal the recipe's amount for the same colour and heat, or be 0 if the
        // recipe lacks that pair, and the loop stops at the first mismatch. An empty slot list
        // leaves match false.
        for (int index = 0; index < IngredientCurrent.Count; index++)
        {
            int ingredientIndex = Recipe.ingredientList.FindIndex(currentRecipeIngredient => currentRecipeIngredient.potionColour == IngredientCurrent[index].potionColour && IngredientCurrent[index].hot == currentRecipeIngredient.hot);

            if (ingredientIndex >= 0)
            {
                match = (Recipe.ingredientList[ingredientIndex].amount == IngredientCurrent[index].amount);
            }
            else
            {
                match = (IngredientCurrent[index].amount == 0 && ingredientIndex == -1);
            }

            if (!match)
            {
                break;
            }
        }

        // The catalyst setting must match too; for example, a recipe needing cold red 2 fails with
        // red at 1 or with a different catalyst state.
        return match &&
            Recipe.catalyst == toggleCatalyst;
    }

    // Use this for initialization
    void Start ()
    {
        // The six slots must exist before any visuals are drawn, because UpdatePotionVisuals and
        // UpdateBunsenVisuals read them.
        ResetPotionTable();
        NGUITools.SetActive(wrongPotionPS.gameObject, false);
        base.Start();
		
		showDebugIndicators = false;
		
        NGUITools.SetActive(finalPotionPS.gameObject, false);
		
        GeneratePotionDebug();
		
		UpdatePotionVisuals(false);
		UpdatePotionSpeed();
		
		UpdateBunsenVisuals(EPotionColour.Green, false);
		UpdateBunsenVisuals(EPotionColour.Red, false);
		UpdateBunsenVisuals(EPotionColour.Yellow, false);
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (updatingPotionColor)
		{
			// The blend runs on real time over potionColorChangeDuration, 0.2 s by default. When
			// it finishes, the target becomes the starting colour for the next blend.
			float elapsedTime = Time.realtimeSinceStartup - potionColourChangeStartTime;
			float lerpProgress = elapsedTime / potionColorChangeDuration;
			
			if (lerpProgress >= 1)
			{
				lerpProgress = 1;
				previousFinalPotionColor = finalPotionColor;
				updatingPotionColor = false;
			}

			Color newColor = Color.Lerp(previousFinalPotionColor, finalPotionColor, lerpProgress);
			
			
			for (int index = 0; index < potionFillSRArray.Length; index++)
			{
				// Segments that have not faded in yet are left to the fill animation.
				if (index < animatePotionSegmentIndex)
				{
					potionFillSRArray[index].color = newColor;
				}
			}
		}
		
		if (animatingPotionIn)
		{
			// Each segment's alpha rises from 0 to 1 over 0.04 s before the next segment starts,
			// so 10 segments take at least 0.4 s. After the last one, the flask particles start.
			float elapsedTime = Time.realtimeSinceStartup - animatePotionStartTime;
			float animateInterval = 0.04f;
			float lerpProgress = elapsedTime / animateInterval;
			
			Color newColor = potionFillSRArray[animatePotionSegmentIndex].color;
			newColor.a = Mathf.Min(lerpProgress, 1f);
			potionFillSRArray[animatePotionSegmentIndex].color = newColor;
			
			if (lerpProgress >= 1)
			{
				animatePotionSegmentIndex++;
				
				if (animatePotionSegmentIndex >= potionFillSRArray.Length)
				{
					animatingPotionIn = false;
					finalPotionPS.Play();
				}
				else
				{
					animatePotionStartTime = Time.realtimeSinceStartup;
				}
			}
		}
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		// Reads only the catalyst flag, which is the fourth value GetSerialisedString writes;
		// bool.ToString gives "True" or "False".
		toggleCatalyst = tokens[3] == "True";
	}

	public override void GetSerialisedString(StringBuilder sb)
	{
		// The layout is green, red and yellow burner heat, then the catalyst, then the slot count,
		// then colour as int, hot flag and amount for each slot, each value followed by the
		// separator; six slots give 23 values.
		sb.Append(bunsenActiveGreen.hot);
		sb.Append(serialisationSeparator);
		sb.Append(bunsenActiveRed.hot);
		sb.Append(serialisationSeparator);
		sb.Append(bunsenActiveYellow.hot);
		sb.Append(serialisationSeparator);
		sb.Append(toggleCatalyst);
		sb.Append(serialisationSeparator);
		sb.Append(ingredientCurrent.Count);
		sb.Append(serialisationSeparator);

		for (int index = 0; index < ingredientCurrent.Count; index++)
		{
			sb.Append((int)ingredientCurrent[index].potionColour);
			sb.Append(serialisationSeparator);
			sb.Append(ingredientCurrent[index].hot);
			sb.Append(serialisationSeparator);
			sb.Append(ingredientCurrent[index].amount);
			sb.Append(serialisationSeparator);
		}
	}
}
