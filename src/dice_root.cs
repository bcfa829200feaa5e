/*
 * Builds, saves and animates a dice board whose tiles are the cDice_plate children of this object.
 * insertTempArr fills the static plate_idx_temp list with tile type numbers. Share draws most of
 * them using weights and caps that depend on board size. The list is then shuffled and a start
 * tile is put at index 0. When the board grows, quarters of the previous layout are copied back
 * in. CreateAllPlate, CreateAllPlate_Immediate or CreateAllPlate_Hybrid then make each plate build
 * itself, and SaveDiceNet turns the list and game state into strings for NetworkConnector. State
 * is shared through statics, with sThis set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class dice_root : MonoBehaviour
{
    /// <summary>
    /// Tile kinds stored as plain ints in plate_idx_temp and written out by SaveDiceNet, so
    /// changing a number changes what saved layouts mean. GetTypeNum maps those ints back to
    /// members.
    /// </summary>
    public enum PlateType {
		_Battle1					= 1,
		_Battle2					= 2,
		_Battle3					= 3,
		_Boss						= 4,
		_Gold						= 5,
		_Chest						= 6,
		_Chest_2					= 7,
		_Gem						= 8,
		_EXP						= 9,
		_PetEgg						= 10,
		_ShopBlack					= 11,
		_ATKUp						= 12,
		_ATKUp2						= 13,
		_Roullet					= 14,
		_MonsterOutbreak			= 15,
		_Start						= 16,

        _Mercenery                  = 17,
        _Trap                       = 18,
		_DoubleDice					= 19,
		_None						= 20,
    }

	[HideInInspector] [Tooltip("EffectBox -> Dice_plate_mat  참조\n - 배열크기는 plate 개수 만큼")]
	public static List<int> plate_idx_temp = new List<int>();
	/// <summary>
	/// Snapshot of the previous layout, refreshed by insertTempArr only when AllNew is false. Its
	/// quarters are copied into the new layout.
	/// </summary>
	public static List<int> plate_idx_bak = new List<int>();


	/// <summary>
	/// Recorded by insertTempArr for CreateAllPlate_Hybrid: whether the last build was all new, the
	/// previous layout length and the current plate count.
	/// </summary>
	private static bool	bbak_AllNew				= false;
	private static int	bbak_before				= 0;
	private static int	bbak_after				= 0;
	/// <summary>
	/// Set by Arrow_move while the arrow is moving. It is cleared 0.05 s after the arrow reaches
	/// its target.
	/// </summary>
	public static bool	isArrowMoving			= false;







	/// <summary>
	/// Instance handle for static callers, assigned in Awake. DrawBoardExp returns early while it
	/// is null.
	/// </summary>
	public static dice_root sThis;
	/// <summary>
	/// Number of cDice_plate children found in Awake. It sets the target length of the layout built
	/// by insertTempArr.
	/// </summary>
	public static int plate_count;
    /// <summary>
    /// Set to true by CreateAllPlate. No method here sets it back to false.
    /// </summary>
    public static bool isCreating_plate;



	private void Awake()
	{
		sThis = this;

		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();
		plate_count = tmpList.Length;
	}
	/// <summary>
	/// Rebuilds plate_idx_temp to plate_count entries. Six fixed tiles are added first, then Share
	/// fills the rest up to plate_count - 1, the list is shuffled, and _Start is inserted at index
	/// 0. With AllNew false, the old list is saved first and quarters of it are copied over the new
	/// one. This keeps earlier tiles and leaves one fresh slot at the end of each quarter.
	/// </summary>
	public void insertTempArr(bool AllNew)
	{
		// The snapshot must be taken before the Clear below, because that Clear empties the list
		// being copied.
		if(!AllNew) {
			plate_idx_bak.Clear();
			for(int i = 0; i < plate_idx_temp.Count; i++) {
				plate_idx_bak.Add(plate_idx_temp[i]);
			}
		}



        plate_idx_temp.Clear();

        // These six tiles are always present. They also count toward Share's per-type caps,
        // because GetPlateCnt counts the list as it grows.
        plate_idx_temp.Add( (int)PlateType._ShopBlack );
        plate_idx_temp.Add( (int)PlateType._Battle1 );
        plate_idx_temp.Add( (int)PlateType._Battle1 );
        plate_idx_temp.Add( (int)PlateType._Battle1 );
        plate_idx_temp.Add( (int)PlateType._Roullet );
        plate_idx_temp.Add( (int)PlateType._Mercenery );

		Telrolin.LOOG("m_rank", nui_dice.s_zone, "  plate_count", plate_count);



		// Example: growing from 16 to 20 plates records before = 16 and after = 20.
		// CreateAllPlate_Hybrid picks its slot pattern from these two values.
		bbak_AllNew = AllNew;
		bbak_before = plate_idx_bak.Count;
		bbak_after = plate_count;

		// Example: with plate_count 20, the loop stops at 19 entries, which is 6 fixed and 13
		// drawn. Inserting _Start below makes 20. Share may return _None, for example when
		// DoubleDice is drawn in DoubleDice mode. That draw is dropped and the loop asks again.
		while (plate_idx_temp.Count < plate_count-1) {
			PlateType type = Share();
			if (type != PlateType._None) {
				plate_idx_temp.Add((int)type);
			}
		}

		// Only the generated entries are shuffled. _Start goes in after the shuffle so it always
		// stays at index 0.
		RandomizeList<int> (plate_idx_temp);


		plate_idx_temp.Insert (0, (int)PlateType._Start);



		if(!AllNew) {

			Telrolin.LOOG("size ", plate_idx_bak.Count, "-->", plate_idx_temp.Count);

			List<int> list_bak = new List<int>();
			{


				// Start index of each quarter, computed as (Count/4)*n with integer division. For
				// a previous length of 16 the starts are 0, 4, 8 and 12.
				for(int n = 0; n < 4; n++) {
					list_bak.Add(plate_idx_bak.Count/4*n);
				}
			}

			List<int> list_temp = new List<int>();
			{

				// For a new length of 20 the starts are 0, 5, 10 and 15.
				for(int n = 0; n < 4; n++) {
					list_temp.Add(plate_idx_temp.Count/4*n);
				}
			}

			// Each quarter copies as many items as a quarter of the shorter list holds. For 16
			// growing to 20 that is 4.
			int oCnt = 0;

			if(plate_idx_bak.Count < plate_idx_temp.Count) {
				oCnt = plate_idx_bak.Count / 4;
			} else {
				oCnt = plate_idx_temp.Count / 4;
			}

			// Trace for 16 to 20: old indices 0-3, 4-7, 8-11 and 12-15 go to new indices 0-3, 5-8,
			// 10-13 and 15-18. Only 4, 9, 14 and 19 keep freshly drawn tiles, which are the slots
			// CreateAllPlate_Hybrid animates with a delay. Index 0 takes whatever the old index 0
			// held.
			for(int i = 0; i < oCnt; i++) {
				plate_idx_temp[list_temp[0]+i] = plate_idx_bak[list_bak[0]+i];
			}
			for(int i = 0; i < oCnt; i++) {
				plate_idx_temp[list_temp[1]+i] = plate_idx_bak[list_bak[1]+i];
			}
			for(int i = 0; i < oCnt; i++) {
				plate_idx_temp[list_temp[2]+i] = plate_idx_bak[list_bak[2]+i];
			}
			for(int i = 0; i < oCnt; i++) {
				plate_idx_temp[list_temp[3]+i] = plate_idx_bak[list_bak[3]+i];
			}
		}
	}
	/// <summary>
	/// Picks one tile type by roulette. A float in [0,100] is compared with running sums of each
	/// type's weight, in the order Gem, Pet, BlackMarket, Battle1-3, Boss, Chest1, Chest2, Roullet,
	/// AtkBoost1, AtkBoost2, XpBoost, Mercenary, Trap, DoubleDice. The weight column depends on
	/// board size: up to 16 uses Size1, 20 uses Size2, 24 uses Size3 and 28 uses Size4. If the
	/// chosen type has reached its Max in plate_idx_temp, or the number lands past all weights, the
	/// draw repeats.
	/// </summary>
	public static PlateType Share()
	{
		PlateType forReturn = PlateType._None;



		// Any other board size matches no branch, and forReturn stays _None.
		if (nui_dice.s_BoardSize <= 16) {
			bool isOn = false;
			while (!isOn) {
				float sum = 0f;
				float rand = Random.Range (0f, 100f);
                // Example: with Gem weight 5 and Pet weight 3, a roll of 4 selects Gem and a roll
                // of 6 selects Pet. A roll of 6 with Pet already at its Max selects nothing, so
                // the loop rolls again.
                if (rand < (sum += DB.Instance.GetDiceTile("Gem").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Gem) < DB.Instance.GetDiceTile("Gem").Max.Value) {
						forReturn = PlateType._Gem;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Pet").Size1.Value) ) {
					if (GetPlateCnt(PlateType._PetEgg) < DB.Instance.GetDiceTile("Pet").Max.Value) {
						forReturn = PlateType._PetEgg;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("BlackMarket").Size1.Value) ) {
					if (GetPlateCnt(PlateType._ShopBlack) < DB.Instance.GetDiceTile("BlackMarket").Max.Value) {
						forReturn = PlateType._ShopBlack;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle1").Size1.Value) ) {
					// The three battle types have no Max check, so they can be drawn any number of
					// times.
					forReturn = PlateType._Battle1;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle2").Size1.Value) ) {
					forReturn = PlateType._Battle2;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle3").Size1.Value) ) {
					forReturn = PlateType._Battle3;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Boss").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Boss) < DB.Instance.GetDiceTile("Boss").Max.Value) {
						forReturn = PlateType._Boss;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest1").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Chest) < DB.Instance.GetDiceTile("Chest1").Max.Value) {
						forReturn = PlateType._Chest;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest2").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Chest_2) < DB.Instance.GetDiceTile("Chest2").Max.Value) {
						forReturn = PlateType._Chest_2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Roullet").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Roullet) < DB.Instance.GetDiceTile("Roullet").Max.Value) {
						forReturn = PlateType._Roullet;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost1").Size1.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp) < DB.Instance.GetDiceTile("AtkBoost1").Max.Value) {
						forReturn = PlateType._ATKUp;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost2").Size1.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp2) < DB.Instance.GetDiceTile("AtkBoost2").Max.Value) {
						forReturn = PlateType._ATKUp2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("XpBoost").Size1.Value) ) {
					if (GetPlateCnt(PlateType._EXP) < DB.Instance.GetDiceTile("XpBoost").Max.Value) {
						forReturn = PlateType._EXP;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Mercenary").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Mercenery) < DB.Instance.GetDiceTile("Mercenary").Max.Value) {
						forReturn = PlateType._Mercenery;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Trap").Size1.Value) ) {
					if (GetPlateCnt(PlateType._Trap) < DB.Instance.GetDiceTile("Trap").Max.Value) {
						forReturn = PlateType._Trap;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("DoubleDice").Size1.Value) ) {
					if (GetPlateCnt(PlateType._DoubleDice) < DB.Instance.GetDiceTile("DoubleDice").Max.Value) {
						forReturn = PlateType._DoubleDice;
						isOn = true;
					}
				}
			}
		} else if (nui_dice.s_BoardSize == 20) {
			bool isOn = false;
			while (!isOn) {
				float sum = 0f;
				float rand = Random.Range (0f, 100f);
                // Same ladder as above, using the Size2 weights.
                if (rand < (sum += DB.Instance.GetDiceTile("Gem").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Gem) < DB.Instance.GetDiceTile("Gem").Max.Value) {
						forReturn = PlateType._Gem;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Pet").Size2.Value) ) {
					if (GetPlateCnt(PlateType._PetEgg) < DB.Instance.GetDiceTile("Pet").Max.Value) {
						forReturn = PlateType._PetEgg;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("BlackMarket").Size2.Value) ) {
					if (GetPlateCnt(PlateType._ShopBlack) < DB.Instance.GetDiceTile("BlackMarket").Max.Value) {
						forReturn = PlateType._ShopBlack;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle1").Size2.Value) ) {
					forReturn = PlateType._Battle1;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle2").Size2.Value) ) {
					forReturn = PlateType._Battle2;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle3").Size2.Value) ) {
					forReturn = PlateType._Battle3;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Boss").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Boss) < DB.Instance.GetDiceTile("Boss").Max.Value) {
						forReturn = PlateType._Boss;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest1").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Chest) < DB.Instance.GetDiceTile("Chest1").Max.Value) {
						forReturn = PlateType._Chest;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest2").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Chest_2) < DB.Instance.GetDiceTile("Chest2").Max.Value) {
						forReturn = PlateType._Chest_2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Roullet").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Roullet) < DB.Instance.GetDiceTile("Roullet").Max.Value) {
						forReturn = PlateType._Roullet;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost1").Size2.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp) < DB.Instance.GetDiceTile("AtkBoost1").Max.Value) {
						forReturn = PlateType._ATKUp;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost2").Size2.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp2) < DB.Instance.GetDiceTile("AtkBoost2").Max.Value) {
						forReturn = PlateType._ATKUp2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("XpBoost").Size2.Value) ) {
					if (GetPlateCnt(PlateType._EXP) < DB.Instance.GetDiceTile("XpBoost").Max.Value) {
						forReturn = PlateType._EXP;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Mercenary").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Mercenery) < DB.Instance.GetDiceTile("Mercenary").Max.Value) {
						forReturn = PlateType._Mercenery;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Trap").Size2.Value) ) {
					if (GetPlateCnt(PlateType._Trap) < DB.Instance.GetDiceTile("Trap").Max.Value) {
						forReturn = PlateType._Trap;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("DoubleDice").Size2.Value) ) {
					if (GetPlateCnt(PlateType._DoubleDice) < DB.Instance.GetDiceTile("DoubleDice").Max.Value) {
						forReturn = PlateType._DoubleDice;
						isOn = true;
					}
				}
			}
		} else if (nui_dice.s_BoardSize == 24) {
			bool isOn = false;
			while (!isOn) {
				float sum = 0f;
				float rand = Random.Range (0f, 100f);
                // Same ladder, using the Size3 weights.
                if (rand < (sum += DB.Instance.GetDiceTile("Gem").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Gem) < DB.Instance.GetDiceTile("Gem").Max.Value) {
						forReturn = PlateType._Gem;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Pet").Size3.Value) ) {
					if (GetPlateCnt(PlateType._PetEgg) < DB.Instance.GetDiceTile("Pet").Max.Value) {
						forReturn = PlateType._PetEgg;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("BlackMarket").Size3.Value) ) {
					if (GetPlateCnt(PlateType._ShopBlack) < DB.Instance.GetDiceTile("BlackMarket").Max.Value) {
						forReturn = PlateType._ShopBlack;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle1").Size3.Value) ) {
					forReturn = PlateType._Battle1;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle2").Size3.Value) ) {
					forReturn = PlateType._Battle2;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle3").Size3.Value) ) {
					forReturn = PlateType._Battle3;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Boss").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Boss) < DB.Instance.GetDiceTile("Boss").Max.Value) {
						forReturn = PlateType._Boss;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest1").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Chest) < DB.Instance.GetDiceTile("Chest1").Max.Value) {
						forReturn = PlateType._Chest;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest2").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Chest_2) < DB.Instance.GetDiceTile("Chest2").Max.Value) {
						forReturn = PlateType._Chest_2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Roullet").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Roullet) < DB.Instance.GetDiceTile("Roullet").Max.Value) {
						forReturn = PlateType._Roullet;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost1").Size3.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp) < DB.Instance.GetDiceTile("AtkBoost1").Max.Value) {
						forReturn = PlateType._ATKUp;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost2").Size3.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp2) < DB.Instance.GetDiceTile("AtkBoost2").Max.Value) {
						forReturn = PlateType._ATKUp2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("XpBoost").Size3.Value) ) {
					if (GetPlateCnt(PlateType._EXP) < DB.Instance.GetDiceTile("XpBoost").Max.Value) {
						forReturn = PlateType._EXP;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Mercenary").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Mercenery) < DB.Instance.GetDiceTile("Mercenary").Max.Value) {
						forReturn = PlateType._Mercenery;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Trap").Size3.Value) ) {
					if (GetPlateCnt(PlateType._Trap) < DB.Instance.GetDiceTile("Trap").Max.Value) {
						forReturn = PlateType._Trap;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("DoubleDice").Size3.Value) ) {
					if (GetPlateCnt(PlateType._DoubleDice) < DB.Instance.GetDiceTile("DoubleDice").Max.Value) {
						forReturn = PlateType._DoubleDice;
						isOn = true;
					}
				}
			}
		} else if (nui_dice.s_BoardSize == 28) {
			bool isOn = false;
			while (!isOn) {
				float sum = 0f;
				float rand = Random.Range (0f, 100f);
                // Same ladder, using the Size4 weights.
                if (rand < (sum += DB.Instance.GetDiceTile("Gem").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Gem) < DB.Instance.GetDiceTile("Gem").Max.Value) {
						forReturn = PlateType._Gem;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Pet").Size4.Value) ) {
					if (GetPlateCnt(PlateType._PetEgg) < DB.Instance.GetDiceTile("Pet").Max.Value) {
						forReturn = PlateType._PetEgg;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("BlackMarket").Size4.Value) ) {
					if (GetPlateCnt(PlateType._ShopBlack) < DB.Instance.GetDiceTile("BlackMarket").Max.Value) {
						forReturn = PlateType._ShopBlack;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle1").Size4.Value) ) {
					forReturn = PlateType._Battle1;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle2").Size4.Value) ) {
					forReturn = PlateType._Battle2;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Battle3").Size4.Value) ) {
					forReturn = PlateType._Battle3;
					isOn = true;
                } else if (rand < (sum += DB.Instance.GetDiceTile("Boss").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Boss) < DB.Instance.GetDiceTile("Boss").Max.Value) {
						forReturn = PlateType._Boss;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest1").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Chest) < DB.Instance.GetDiceTile("Chest1").Max.Value) {
						forReturn = PlateType._Chest;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Chest2").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Chest_2) < DB.Instance.GetDiceTile("Chest2").Max.Value) {
						forReturn = PlateType._Chest_2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Roullet").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Roullet) < DB.Instance.GetDiceTile("Roullet").Max.Value) {
						forReturn = PlateType._Roullet;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost1").Size4.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp) < DB.Instance.GetDiceTile("AtkBoost1").Max.Value) {
						forReturn = PlateType._ATKUp;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("AtkBoost2").Size4.Value) ) {
					if (GetPlateCnt(PlateType._ATKUp2) < DB.Instance.GetDiceTile("AtkBoost2").Max.Value) {
						forReturn = PlateType._ATKUp2;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("XpBoost").Size4.Value) ) {
					if (GetPlateCnt(PlateType._EXP) < DB.Instance.GetDiceTile("XpBoost").Max.Value) {
						forReturn = PlateType._EXP;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Mercenary").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Mercenery) < DB.Instance.GetDiceTile("Mercenary").Max.Value) {
						forReturn = PlateType._Mercenery;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("Trap").Size4.Value) ) {
					if (GetPlateCnt(PlateType._Trap) < DB.Instance.GetDiceTile("Trap").Max.Value) {
						forReturn = PlateType._Trap;
						isOn = true;
					}
                } else if (rand < (sum += DB.Instance.GetDiceTile("DoubleDice").Size4.Value) ) {
					if (GetPlateCnt(PlateType._DoubleDice) < DB.Instance.GetDiceTile("DoubleDice").Max.Value) {
						forReturn = PlateType._DoubleDice;
						isOn = true;
					}
				}
			}
		}




		// forReturn 가 2중이면 forReturn 다시 배정
        if (nui_dice.sDiceType == DICETYPE.DoubleDice) {
			// A _None returned here is skipped by insertTempArr's fill loop, which then draws
			// again.
			if (forReturn == PlateType._DoubleDice) {
				forReturn = PlateType._None;
			}
		}

		return forReturn;
	}
	
	/// <summary>
	/// Writes the fixed 16-tile tutorial layout with _Start first. There is no shuffle, the
	/// snapshot is left alone, and the bbak fields keep their old values.
	/// </summary>
	public void insertArr_tutorial()
	{
		plate_idx_temp.Clear();


		plate_idx_temp.Add((int)PlateType._Start);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Gold);
		plate_idx_temp.Add((int)PlateType._Gold);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Chest);
		plate_idx_temp.Add((int)PlateType._ShopBlack);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Battle1);

		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Roullet);
		plate_idx_temp.Add((int)PlateType._Battle1);
		plate_idx_temp.Add((int)PlateType._Battle1);
	}
	/// <summary>
	/// Counts entries in plate_idx_temp that equal any of the given types. An entry is counted once
	/// for each argument it matches, so passing the same type twice doubles its count.
	/// </summary>
	public static int GetPlateCnt(params object[] type) {
		int cnt = 0;
		for (int i = 0; i < plate_idx_temp.Count; i++) {
			for (int j = 0; j < type.Length; j++) {
				if (plate_idx_temp[i] == (int)(PlateType)type[j]) {
					cnt++;
				}				
			}
		}
		return cnt;
	}

    
	/// <summary>
	/// Fisher-Yates shuffle in place. Unity's int Random.Range excludes its upper bound, so
	/// randomIndex lies in [i, Count-1], and each item can stay put or swap with a later one.
	/// </summary>
	public static void Randomize(List<int> list)
    {
        for (int i = 0; i < list.Count ; i++)
        {
            int temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }
	/// <summary>
	/// Generic instance version of Randomize with the same in-place Fisher-Yates steps.
	/// insertTempArr uses it.
	/// </summary>
	public void RandomizeList<T>(List<T> list)
    {
        for (int i = 0; i < list.Count ; i++)
        {
            T temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }

    public void SwapList<T>(List<T> list, int index0, int index1)
    {
        T temp = list[index0];
        list[index0] = list[index1];
        list[index1] = temp;
    }
		

    /// <summary>
    /// Asks every child plate to build its tile, then saves the layout with isResult false. Call it
    /// after plate_idx_temp has been filled.
    /// </summary>
    public void CreateAllPlate(bool isResetTime, bool isDecreaseYN)
    {
        isCreating_plate = true;
		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();
        for (int i=0; i<tmpList.Length; i++ ) {
            tmpList[i].CreatePlate();
        }

        SaveDiceNet(isResetTime, isDecreaseYN, false);
		//네트워크 전송
	}
	/// <summary>
	/// Serializes plate_idx_temp as semicolon-separated ints, so [16,1,5] becomes "16;1;5". It also
	/// submits the current score to a leaderboard and packs zone, reset flag, checkpoint, buffs,
	/// dice type and point counters into one semicolon string. It returns
	/// NetworkConnector.SendSaveDice's result and then redraws the dice type.
	/// </summary>
	public static bool SaveDiceNet(bool isResetTime, bool isDecreaseYN, bool isResult)
	{
		string qq = string.Empty;
		for (int i = 0; i < plate_idx_temp.Count; i++) {
			// The last item gets no trailing separator.
			if (i == plate_idx_temp.Count-1) {
				qq += plate_idx_temp[i];
			} else {
				qq += plate_idx_temp[i] + ";";
			}
		}
		int iResetTime = 0;
		if (isResetTime) {
			iResetTime = 1;
		}



		GPGSIds.SetScore("LEADERBOARD_ID_PLACEHOLDER", nui_dice.cur_score);
		string qq2 = nui_dice.s_checkpoint +";"+ nui_dice.buffList;
		// Field order in this string is positional, so inserting or removing a field shifts
		// everything after it.
		string infoEtc = qq2 + ";" + (int)nui_dice.sDiceType + ";" + 1 + ";" + nui_dice.battle_flag + ";" + nui_dice.cur_score
						+ ";" + nui_dice.point_dice + ";" + nui_dice.point_battle_flag + ";" + nui_dice.point_boss + ";" + nui_dice.point_normalTile + ";" + nui_dice.point_round
						+ ";" + nui_dice.point_battle_fail + ";" + nui_dice.point_boss_fail
						+ ";" + nui_dice.point_dice_score + ";" + nui_dice.point_battle_score + ";" + nui_dice.point_boss_score + ";" + nui_dice.point_normalTile_score + ";" + nui_dice.point_rareTile_score;
						

		string aaa = nui_dice.s_zone 
					+ ";" + 999
					+ ";" + iResetTime
					+ ";" + infoEtc
					+ ";" + cMath.bool2Integer(isResult);

		string aaa1 = "info;" + cMath.bool2Integer(isResult);

		bool b = NetworkConnector.SendSaveDice(plate_count, nui_dice.cur_arrow_idx, qq, aaa, isDecreaseYN, aaa1);
		nui_dice.DrawDiceType();
		return b;
	}
	
	/// <summary>
	/// Builds every plate with CreatePlate_Immediate. Unlike CreateAllPlate, it neither saves nor
	/// sets isCreating_plate.
	/// </summary>
	public void CreateAllPlate_Immediate()
    {
		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();
        for (int i=0; i<tmpList.Length; i++ ) {
            tmpList[i].CreatePlate_Immediate();
        }
	}
	/// <summary>
	/// Marks every treasure box whose animator has DiceBoxOpen set as DiceBoxOpenDone. It reads the
	/// first Animator under each box.
	/// </summary>
	public void RemoveEffectAllOpendTreasure()
	{
		cTreasureBox[] tmpList = transform.GetComponentsInChildren<cTreasureBox>();
		for (int i=0; i < tmpList.Length; i++ ) {
			Animator anim  = tmpList[i].GetComponentInChildren<Animator>();
			if (anim.GetBool("DiceBoxOpen") == true) {
				anim.SetBool("DiceBoxOpenDone", true);
			}			
		}
	}
    /// <summary>
    /// Destroys the children of each plate and keeps the plate objects themselves. Unity's Destroy
    /// takes effect at the end of the frame, so childCount does not shrink while the inner loop
    /// runs.
    /// </summary>
    public void DestroyAllPlate()
    {
		Telrolin.LOOG("DestroyAllPlate");
		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();
		for (int i=0; i<tmpList.Length; i++ ) {
            
            if (tmpList[i].transform.childCount > 0) {
                for (int j=0; j < tmpList[i].transform.childCount; j++) {
                    Destroy(tmpList[i].transform.GetChild(j).gameObject);
                }
            }
        }
    }
	
	/// <summary>
	/// Rebuilds plates after insertTempArr(false) grew the board. Old slots appear at once, and the
	/// four fresh slots left by the quarter copy appear 0.5, 1.0, 1.5 and 2.0 s later. After an
	/// all-new build it does nothing, so another Create method must be used.
	/// </summary>
	public void CreateAllPlate_Hybrid()
	{
		if(bbak_AllNew) {
			return;
		}

		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();

		if(bbak_before == 16
		&& bbak_after == 20) {
			int itr = 0;
			for(int n = 0; n < tmpList.Length; n++)
			{
				// Slots 4, 9, 14 and 19 are the last of each five-slot quarter, the ones not
				// overwritten from the 16-tile layout.
				if(n == 4 || n == 9 || n == 14 || n == 19) {
					itr++;
					tmpList[n].CreatePlate_Delay(itr*0.5f);
				} else {
					tmpList[n].CreatePlate_Immediate();
				}
			}

		}
		else if(bbak_before == 20
		&& bbak_after == 24) {
			int itr = 0;
			for(int n = 0; n < tmpList.Length; n++)
			{
				// For 20 to 24, quarters are six long, so the fresh slots are 5, 11, 17 and 23.
				if(n == 5 || n == 11 || n == 17 || n == 23) {
					itr++;
					tmpList[n].CreatePlate_Delay(itr*0.5f);
				} else {
					tmpList[n].CreatePlate_Immediate();
				}
			}
		}
		else if(bbak_before == 24
		&& bbak_after == 28) {
			int itr = 0;
			for(int n = 0; n < tmpList.Length; n++)
			{
				// For 24 to 28, quarters are seven long, so the fresh slots are 6, 13, 20 and 27.
				if(n == 6 || n == 13 || n == 20 || n == 27) {
					itr++;
					tmpList[n].CreatePlate_Delay(itr*0.5f);
				} else {
					tmpList[n].CreatePlate_Immediate();
				}
			}
		}
		else {
			// Any other size change, including equal sizes, builds every plate at once.
			for(int n = 0; n < tmpList.Length; n++)
			{
				tmpList[n].CreatePlate_Immediate();
			}
		}
	}









	/// <summary>
	/// Object moved alongside the arrow by dummyforCam_move.
	/// </summary>
	public GameObject dummyforCam;


	/// <summary>
	/// Moves dummyforCam from p0 to p1. Time advances at five times deltaTime, so the move takes
	/// about 0.2 s. The final position is set to p1 after the loop.
	/// </summary>
	IEnumerator dummyforCam_move(Vector3 p0, Vector3 p1)
	{
		float dt = 0;

		while(dt < 1.0f) {
			dt += Time.deltaTime * 5;

			Vector3 pos = Vector3.Lerp(p0, p1, dt);

			pos = Vector3.Lerp(nui_dice.sThis.m_board.transform.position, pos, 1.0f);

			dummyforCam.transform.position = pos;
			yield return null;
		}

		dummyforCam.transform.position = Vector3.Lerp(nui_dice.sThis.m_board.transform.position, p1, 1.0f);

	}

	/// <summary>
	/// cur and next index child plates in GetComponentsInChildren order. Each plate needs a
	/// "Center" transform. The arrow and the camera dummy coroutines start together.
	/// </summary>
	public void Arrow_gotoNext(int cur, int next)
	{
		cDice_plate[] tmpList = transform.GetComponentsInChildren<cDice_plate>();

		Transform a = Telrolin.FindTransform(tmpList[cur].transform	, "Center");
		Transform b = Telrolin.FindTransform(tmpList[next].transform	, "Center");

		StartCoroutine(Arrow_move(a.position, b.position));
		StartCoroutine(dummyforCam_move(a.position, b.position));
	}

	/// <summary>
	/// Moves the arrow over about 0.2 s using the effect box's arrow curve. Vector3.Lerp clamps the
	/// curve value to [0,1]. The arrow then snaps to p1 and holds isArrowMoving for another 0.05 s.
	/// </summary>
	IEnumerator Arrow_move(Vector3 p0, Vector3 p1)
	{
		if(isArrowMoving) {
			yield return null;
		}

		isArrowMoving = true;
		float dt = 0;

		while(dt < 1.0f) {
			dt += Time.deltaTime * 5;

			Vector3 pos = Vector3.Lerp(p0, p1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt));

			nui_dice.sThis.SetPosArrow(pos);
			yield return null;
		}

		nui_dice.sThis.SetPosArrow(p1);

		yield return new WaitForSeconds(0.05f);

		isArrowMoving = false;
	}










	/// <summary>
	/// Converts a stored int to its PlateType. Any int outside 1-20 returns _None.
	/// </summary>
	public static PlateType GetTypeNum(int num)
	{
		int currentTile = num;

		if (currentTile == (int)PlateType._Battle1) {
			return PlateType._Battle1;
		}
		else if (currentTile == (int)PlateType._Battle2) {
			return PlateType._Battle2;
		}
		else if (currentTile == (int)PlateType._Battle3) {
			return PlateType._Battle3;
		}
		else if (currentTile == (int)PlateType._Boss) {
			return PlateType._Boss;
		}
		else if (currentTile == (int)PlateType._Gold) {
			return PlateType._Gold;
		}
		else if (currentTile == (int)PlateType._Gem) {
			return PlateType._Gem;
		}
		else if (currentTile == (int)PlateType._Chest) {
			return PlateType._Chest;
		}
		else if (currentTile == (int)PlateType._Chest_2) {
			return PlateType._Chest_2;
		}
		else if (currentTile == (int)PlateType._EXP) {
			return PlateType._EXP;
		}
		else if (currentTile == (int)PlateType._PetEgg) {
			return PlateType._PetEgg;
		}
		else if (currentTile == (int)PlateType._ShopBlack) {
			return PlateType._ShopBlack;
		}
		else if (currentTile == (int)PlateType._ATKUp) {
			return PlateType._ATKUp;
		}
		else if (currentTile == (int)PlateType._ATKUp2) {
			return PlateType._ATKUp2;
		}
		else if (currentTile == (int)PlateType._Roullet) {
			return PlateType._Roullet;
		}
		else if (currentTile == (int)PlateType._None) {
			return PlateType._None;
		}
		else if (currentTile == (int)PlateType._Start) {
			return PlateType._Start;
		}
		else if (currentTile == (int)PlateType._MonsterOutbreak) {
			return PlateType._MonsterOutbreak;
		}
		else if (currentTile == (int)PlateType._Mercenery) {
			return PlateType._Mercenery;
		}
		else if (currentTile == (int)PlateType._Trap) {
			return PlateType._Trap;
		}
		else if (currentTile == (int)PlateType._DoubleDice) {
			return PlateType._DoubleDice;
		}

        return PlateType._None;
    }


	/// <summary>
	/// Sets the board exp slider to the BoardExp flag divided by 10, so 7 gives 0.7. At 1.0 or
	/// above it enables the color and scale tweens. This method only switches them on.
	/// </summary>
	public static void DrawBoardExp()
	{
		if(sThis == null){
			return;
		}
		
		Transform bg = Telrolin.FindTransform(sThis.transform	, "PlateRank", "BG_Time");
		if(bg) {
            bg.GetComponent<UISlider>().value = nui_dice.GetBattleFlag(nui_dice.BattleFlagType.BoardExp) / 10.0f;

			Transform cent = Telrolin.FindTransform(bg	, "DicePlateExp");
			Transform cent2= Telrolin.FindTransform(bg	, "DicePlateBGIconBig");

			if(bg.GetComponent<UISlider>().value >= 1.0f) {
				cent.GetComponent<TweenColor>().enabled = true;
				cent2.GetComponent<TweenScale>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Needs sThis to be set, because it starts the coroutine on that instance.
	/// </summary>
	public static void DrawBoardExp_Eff(float delay)
	{
		sThis.StartCoroutine(sThis.DrawBoardExp_Eff_post(delay));
	}

	/// <summary>
	/// True while the effect is showing. Calls made in that time are dropped, not queued.
	/// </summary>
	bool isDrawBoardExp_Eff = false;
	/// <summary>
	/// After the delay, shows the exp-up effect object for one second and then hides it.
	/// </summary>
	IEnumerator DrawBoardExp_Eff_post(float delay)
	{
		if(isDrawBoardExp_Eff) {
			yield break;
		}

		isDrawBoardExp_Eff = true;

		Transform eff = Telrolin.FindTransform(transform	, "PlateRank", "BG_Time", "DicePlateExpUpEff");

		yield return new WaitForSeconds(delay);

		eff.gameObject.SetActive(true);

		yield return new WaitForSeconds(1);

		eff.gameObject.SetActive(false);

		isDrawBoardExp_Eff = false;
	}
}
