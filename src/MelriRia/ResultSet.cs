/*
 * Holds one spin's symbol grid together with its side-experience results and flying-sack win. The
 * grid is a SymbolsArray built either from item identifiers, resolved through the height
 * configuration, or from ready cells. The actual and visual views return the same grid. Side
 * experiences append their result data to a list, and Clone rebuilds the grid from identifiers
 * while sharing the result items.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace MelriRia
{
    public class ResultSet
    {
        private SymbolsArray _actualSymbols;

		private HeightConfiguration _symbolsConfiguration;
		private List<ISideExperienceResultData> sideExperienceResultData;
		private MachineTableDimensions _machineDimentions;
		private FlyingSackGenerator.SackWin _sackWin;

		public ResultSet(HeightConfiguration symbolsConfiguration, MachineTableDimensions machineDimensions)
        {
			_machineDimentions = machineDimensions;
			_symbolsConfiguration = symbolsConfiguration;
			sideExperienceResultData = new List<ISideExperienceResultData>();
			SackWin = null;
		}

        public SymbolsArray actualSymbolsArray
        {
            get { return _actualSymbols; }
            private set { _actualSymbols = value; }
        }

        public ResultSymbolData[][] actualSymbols
        {
	        // One of the set methods must run first, because actualSymbolsArray is null until
	        // then.
	        get { return actualSymbolsArray.resultSymbols; }
		}

	    public int[][] getResultSymbolsIntRepresntation()
	    {
		    ResultSymbolData[][] data = this.actualSymbols;
		    int[][] result = new int[data.Length][];
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = new int[data[i].Length];
				for (int j = 0; j < data[i].Length; j++)
				{
					// Null cells become -1, the same number an unknown identifier gets when the
					// grid is built.
					if (data[i][j] == null)
					{
						result[i][j] = -1;
					}
					else
					{
						result[i][j] = data[i][j].symbolIdentifier;
					}
				}
			}
		    return result;
	    }

		public SymbolsArray visualSymbolsArray
		{
			// Visual and actual views are the same object, so a change through one shows in the
			// other.
			get { return actualSymbolsArray; }
		}

	    public ResultSymbolData[][] visualSymbols
	    {
		    get { return actualSymbolsArray.resultSymbols; }
	    }
		public void CleanSideExperienceResultData()
		{
			// Every cell must be non-null here, unlike in the int conversion above, which maps
			// null cells to -1.
			this.sideExperienceResultData.Clear();
			for (int i = 0; i < this.actualSymbols.Length; i++)
			{
				for (int j = 0; j < this.actualSymbols[i].Length; j++)
				{
					this.actualSymbols[i][j].ClearSideExperienceData();
				}
			}
		}

		public FlyingSackGenerator.SackWin SackWin
		{
			get { return _sackWin; }
			set { _sackWin = value; }
		}

	    public void setActualSymbols(string[][] symbols)
	    {
		    // Builds new cells, so side-experience data on the previous cells is not carried over.
		    actualSymbolsArray = new SymbolsArray(symbols, _symbolsConfiguration, _machineDimentions);
		}

	    public void setActualAndVisibleSymbols(string[][] symbols)
	    {
			setActualSymbols(symbols);
	    }

        public void setResultSymbols(ResultSymbolData[][] symbols)
        {
			// Wraps the given array itself, so later changes to that array show in this result
			// set.
			actualSymbolsArray = new SymbolsArray(symbols, _machineDimentions);
        }

		public void setActualAndVisualBySymbolTypes(int[][] symbols)
		{
			string[][] actualSymbols = new string[symbols.Length][];
			for (int i = 0; i < symbols.Length; i++)
			{
				actualSymbols[i] = new string[symbols[i].Length];
				for (int j = 0; j < symbols[i].Length; j++)
				{
					// Each int is cast to OddsData.SYMBOLS and replaced by that type's default
					// item identifier. The identifiers are then resolved back to cells through
					// setActualSymbols.
					string defaultIdentifier = _symbolsConfiguration.getDefaultIdentifierForType((OddsData.SYMBOLS) symbols[i][j]);
					actualSymbols[i][j] = defaultIdentifier;
				}
			}

			setActualSymbols(actualSymbols);
		}
	    private int[][] CopyIntGrid(int[][] grid)
	    {
		    // Each int is boxed into an ArrayList, and ToArray(typeof(int)) unboxes the row back
		    // into an int[]. The result is new row arrays holding the same values.
		    ArrayList copiedRows = new ArrayList();
		    for (int i = 0; i < grid.Length; i++)
		    {
			    ArrayList row = new ArrayList();
			    for (int j = 0; j < grid[i].Length; j++)
			    {
				    row.Add(grid[i][j]);
			    }
			    copiedRows.Add(row.ToArray(typeof (int)));
		    }
		    return (int[][]) copiedRows.ToArray(typeof (int[]));
	    }

		public ResultSet Clone()
		{
			ResultSet resultSet = new ResultSet(_symbolsConfiguration, _machineDimentions);
			// The sack win is copied by amount and type, so the clone never shares that object.
			resultSet.SackWin = SackWin != null ? new FlyingSackGenerator.SackWin(SackWin.winAmount, SackWin.sackType) : null;
			string[][] actualSymbols = new string[this.actualSymbols.Length][];
			for (int i = 0; i < this.actualSymbols.Length; i++)
			{
				actualSymbols[i] = new string[this.actualSymbols[i].Length];
				for (int j = 0; j < this.actualSymbols[i].Length; j++)
				{
					// Cells are rebuilt from identifiers, so the clone gets new cell objects and
					// none of the originals' per-cell side-experience data.
					actualSymbols[i][j] = this.actualSymbols[i][j].itemIdentifier;
				}
			}
			resultSet.setActualSymbols(actualSymbols);
			// A new list holding the same result objects: adding to one list does not affect the
			// other, but the items themselves are shared.
			resultSet.sideExperienceResultData = new List<ISideExperienceResultData>(sideExperienceResultData);
			return resultSet;
		}

	    public override string ToString()
	    {
		    string resultString = string.Empty;
		    for (int i = 0; i < this.actualSymbols.Length; i++)
		    {
			    for (int j = 0; j < this.actualSymbols[i].Length; j++)
				    resultString += "," + this.actualSymbols[i][j].itemIdentifier;
			    resultString += "\n";
		    }
		    return resultString;
	    }

	    public void AddSideExperienceResultData(ISideExperienceResultData sideExperienceResultData)
		{
			this.sideExperienceResultData.Add(sideExperienceResultData);
		}

		public List<ISideExperienceResultData> GetSideExperiencesResultData()
		{
			// Returns the live list, so a caller's changes alter this result set.
			return sideExperienceResultData;
		}
	}

	public class SymbolsArray
	{
		private ResultSymbolData[][] _resultSymbols;
		private MachineTableDimensions _machineTableDimensions;

		public SymbolsArray(ResultSymbolData[][] resultSymbols, MachineTableDimensions machineTableDimensions)
		{
			_machineTableDimensions = machineTableDimensions;
			this.resultSymbols = resultSymbols;
		}

		public SymbolsArray(string[][] identifiers, HeightConfiguration symbolConfiguration, MachineTableDimensions machineTableDimensions)
		{
			_machineTableDimensions = machineTableDimensions;

			_resultSymbols = new ResultSymbolData[identifiers.Length][];
			for (int i = 0; i < identifiers.Length; i++)
			{
				_resultSymbols[i] = new ResultSymbolData[identifiers[i].Length];
				for (int j = 0; j < identifiers[i].Length; j++)
				{
					// An unknown identifier is logged and becomes symbol -1, as an empty cell maps.
					SymbolDimensions symbolForIdentifier = symbolConfiguration.getSymbolDimensionByItemId(identifiers[i][j]);
					if (symbolForIdentifier == null)
					{
						LogManager.sharedManager.LogError("Error could not find symbol with identifier " + identifiers[i][j]);
					}
					_resultSymbols[i][j] = new ResultSymbolData(identifiers[i][j], symbolForIdentifier == null ? -1 : (int)symbolForIdentifier.symbolIdentifier);
				}
			}
		}

		public ResultSymbolData[][] resultSymbols
		{
			get { return _resultSymbols; }
			private set { _resultSymbols = value; }
		}

		/// <summary>
		/// Takes the first reelLengths[i] rows of each of numOfColumns reels; reels past them are
		/// left out.
		/// </summary>
		public ResultSymbolData[][] getResultSymbolsWithinDimensions()
		{
			// Requires at least numOfColumns reels, each with at least its reelLengths entry of
			// rows. The returned arrays are new but hold the same cell objects.
			ResultSymbolData[][] resultData = new ResultSymbolData[_machineTableDimensions.numOfColumns][];

			for (int i = 0; i < _machineTableDimensions.numOfColumns; i++)
			{
				int reelLength = _machineTableDimensions.reelLengths[i];
				resultData[i] = new ResultSymbolData[reelLength];
				for (int j = 0; j < reelLength; j++)
				{
					resultData[i][j] = resultSymbols[i][j];
				}
			}

			return resultData;
		}

		public List<ResultSymbolData> getResultSymbolsList()
		{
			List<ResultSymbolData> result = new List<ResultSymbolData>();
			// Reads every cell in reel order, including rows past the machine dimensions.
			for (int i = 0; i < resultSymbols.Length; i++)
			{
				for (int j = 0; j < resultSymbols[i].Length; j++)
				{
					result.Add(resultSymbols[i][j]);
				}
			}
			return result;
		}
		public List<ResultSymbolData> getResultSymbolsListWithinDimensions()
		{
			List<ResultSymbolData> result = new List<ResultSymbolData>();
			// Example: with reel lengths 4, 4, 4, 3 and 2 over five columns, 17 cells are
			// returned.
			ResultSymbolData[][] resultData = getResultSymbolsWithinDimensions();
			for (int i = 0; i < resultData.Length; i++)
			{
				for (int j = 0; j < resultData[i].Length; j++)
				{
					result.Add(resultData[i][j]);
				}
			}
			return result;
		}
	}
}
