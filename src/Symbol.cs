/*
 * Represents one symbol on a reel. It holds the symbol's sprite, its size in cells and an optional
 * IAnimatedSymbol, and it offers static weighted random draws for picking symbols. Reset runs on
 * Awake and again whenever SymbolsPool hands the object out; it returns the symbol to a visible
 * 1x1 cell whose unit size is the sprite's untrimmed bounds. setSymbol picks a sprite variant and
 * looks up the dimensions, and setAnimatedSymbol links an animation component. Animation requests
 * reach that component only while shouldAnimate is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MelriRia;

public class Symbol : MonoBehaviour {
	private int m_index;
	
	public tk2dSprite sprite; //the actual sprite
	[HideInInspector]
	public tk2dSprite graphicsNode; //when symbol is multi-cell, the graphics of the symbol are contained inside a child sprite.
	
	private bool m_shouldAnimate = true;
	public bool shouldAnimate {
		get {
			return m_shouldAnimate;
		}
		set {
			m_shouldAnimate = value;
		}
	}
	
	public int height;
	public int width;
	
	[HideInInspector]
	public float symbol1x1Width;
	[HideInInspector]
	public float symbol1x1Height;
	
	private string m_spriteName;
	public string spriteName { get { return m_spriteName; } private set { m_spriteName = value; } }
	
	private IAnimatedSymbol m_animatedSymbol = null;
	public IAnimatedSymbol animatedSymbol { get { return m_animatedSymbol; } private set { m_animatedSymbol = value; } } 
	
	private int m_symbolIndex = 0;
	public int symbolIndex { get { return m_symbolIndex; } private set { m_symbolIndex = value; } }
	
	SymbolDimensions m_dimensions;
	public SymbolDimensions dimensions { get {return m_dimensions; } private set { m_dimensions = value; } }

	// Use this for initialization.
	void Awake () {
		Reset();
	}
	
	void Start () 
	{
		
	}
	
	public void Reset () {	
		height = 1;
		width = 1;
		
		// This is the size of one cell, and getGraphicsNodeBounds multiplies it by the dimensions;
		// for example, a 100x80 cell on a 2x3 symbol gives 200x240.
		symbol1x1Width = sprite.GetUntrimmedBounds().size.x;
		symbol1x1Height = sprite.GetUntrimmedBounds().size.y;
		graphicsNode = sprite; 
		
		// Clears the animation link so that a symbol reused from the pool does not keep an earlier
		// symbol's animation.
		animatedSymbol = null;
		
		// Shows the sprite again after AnimatedSymbolWithSpriteAnimation hid it during a win
		// animation.
		sprite.gameObject.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public string GetGraphicsNodeSpriteName () {
		return graphicsNode.GetCurrentSpriteDef().name;
	}

	/**
	 * Gets the random symbol with max height.
	 * @param reelNumber reelNumber - the number of the reel (1-5)
	 * @param maxHeight maxHeight - the maximum height of the reel.
	 * @return 
	 */
	public static SymbolDimensions getRandomSymbolWithMaxHeight (int reelNumber, int maxHeight, HeightConfiguration heightConfigurations) {
		List<SymbolDimensions> symbolDimensionsList = new List<SymbolDimensions> ();
		
		//create a copy of the height configuration list.
		foreach( SymbolDimensions symbolDimension in heightConfigurations.getFullSymbolDimensionList().Values ) {
			symbolDimensionsList.Add (symbolDimension);
		}
		
		// Drops non-stacked symbols taller than maxHeight; stacked symbols stay in the list
		// whatever their height.
		symbolDimensionsList.RemoveAll ((SymbolDimensions x) => maxHeight < x.height && x.isStack == false);	
		// Drops symbols that are limited to specific reels when this reel number is not among
		// them.
		symbolDimensionsList.RemoveAll ((SymbolDimensions x) => x.isLimitedToSpecificReels == true && x.specificReelsList.Contains(reelNumber) == false);
		
		int totalOdds = 0;
		foreach( SymbolDimensions item in symbolDimensionsList ) {
			totalOdds += item.odds;
		}

		// Weighted draw: with odds 5, 3 and 2 (total 10), a draw of 0-4 picks the first, 5-7 the
		// second and 8-9 the third, since the integer Range excludes totalOdds.
		int drawn = UnityEngine.Random.Range (0, totalOdds);

		int symbolOddsSum = 0;
		for (int i = 0; i < symbolDimensionsList.Count; i++) {
			symbolOddsSum += symbolDimensionsList[i].odds;
			if(drawn < symbolOddsSum) {
				return symbolDimensionsList[i];
			}
		}
		
		// Returns null when the filters remove every entry or all remaining odds are zero.
		return null;
	}
	
	public static int getRandomSymbolWithMaxSize (bool hasJackpot, MachineType machineType, int maxSize, List<int> symbolOdds, HeightConfiguration heightConfiguration) {
		int symbolIndex = 0;
		// Uses the same weighted draw, over symbolOdds, to return an index; if every weight is
		// zero, the index stays 0.
		if (symbolOdds != null && symbolOdds.Count > 0) {
			int totalOdds = 0;
			for( int i = 0; i < symbolOdds.Count; i++) {
				totalOdds += symbolOdds[i];
			}

			int drawn = UnityEngine.Random.Range (0, totalOdds);

			int symbolOddsSum = 0;
			for (int i = 0; i < symbolOdds.Count; i++) {
				symbolOddsSum += symbolOdds[i];
				if(drawn < symbolOddsSum) {
					symbolIndex = i;
					break;
				}
			}
		} else {
			int[] symbolSizes = heightConfiguration.getSizesInArray ();
			
			// Without odds, the index is drawn uniformly and drawn again until that index's size
			// in symbolSizes is no larger than maxSize.
			do {
				if( hasJackpot ) {
					//can only draw 0-10 now that we have 4 new (mini) jackpot symbols!
					symbolIndex = UnityEngine.Random.Range (0,11);
				} else {
					//can only draw 0-9 now that we have 4 new (mini) jackpot symbols!
					symbolIndex = UnityEngine.Random.Range (0,10);
				}
				
				// For classic machines this replaces the draw above with a uniform pick from 0 to
				// 3.
				if (machineType == MachineType.CLASSIC) {
					symbolIndex = UnityEngine.Random.Range (0,4);
				}
			} while(maxSize < symbolSizes [symbolIndex]);
		}
		
		return symbolIndex;
	}

	public Vector3 getGraphicsNodePosition () {
		return graphicsNode.transform.position;
	}
	
	public Vector3 getGraphicsNodeBounds () {
		return new Vector3 (symbol1x1Width * dimensions.width, symbol1x1Height * dimensions.height);
	}
	
	public Vector3 getSymbolPosition () {
		return sprite.transform.position;
	}
	
	public Vector3 getSymbolBounds () {
		return new Vector3 (symbol1x1Width, symbol1x1Height);
	}
	
	public IEnumerator getAnimationForEvent (SymbolAnimationEvents symbolEvent, int reelNumber, bool soundShouldPlay = true) {
		// Returns null when no animation component is linked or shouldAnimate is false.
		if (animatedSymbol != null && m_shouldAnimate) {
			return animatedSymbol.getAnimationForEvent (symbolEvent, reelNumber, soundShouldPlay);
		}
		
		return null;
	}

	public void setAnimatedSymbol (IAnimatedSymbol animatedSymbol) {
		if (animatedSymbol != null) {
			this.animatedSymbol = animatedSymbol;
			// The component appends this symbol to its list, so each call registers one more
			// underlying cell.
			animatedSymbol.addUnderlyingSymbol (this);
		}
	}
	
	public void setSymbol (SymbolDimensions dimension) {	
		dimensions = dimension;
	}
	
	public void setSymbol (int symbolIndex, List<string> symbolSpriteNames, HeightConfiguration heightConfiguration) {
		this.symbolIndex = symbolIndex;

		// The sprite variant is chosen uniformly; an empty list makes the indexer throw.
		int drawn = UnityEngine.Random.Range (0, symbolSpriteNames.Count);
		string spriteName = symbolSpriteNames [drawn];

		// Dimensions are looked up by the OddsData.SYMBOLS name of the index, so indices must
		// match that enum's order.
		dimensions = heightConfiguration.getSymbolDimensionByItemId (((OddsData.SYMBOLS)symbolIndex).ToString ());

		sprite.SetSprite(spriteName);
		this.spriteName = spriteName;
	}
}
