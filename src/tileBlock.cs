/*
 * Models one square of a board-game map: its links to neighbouring squares, the roles standing on
 * it, its owner, a popularity value that sets the land price, an optional building and card, and a
 * per-tile save dictionary. init must run on every tile first, then findNext from the start square
 * recursively builds the prev/next graph by matching world positions in allTileList. A saved game
 * is restored by loadTileSaveData followed by setTileLastStateInGame. The buy, rebuild, sell,
 * owner-change and destroy paths pass the affected building through updateBuildingCombo, which
 * updates shared per-street counters and then re-evaluates combo flags on buildingCtrl objects.
 * Update drives the timed colour, selection-flash and frame-pulse effects, and static fields are
 * shared by every tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/map/tileBlock")]
public class tileBlock : MonoBehaviour {

	/// <summary>
	/// Per-street tally of buildings by modal name across all owners, indexed by atStreet. Entries
	/// are created lazily in onStreetTileBlockUpdate and rebuilt from the tiles in
	/// updateEachBuildingCntsInStreet; checkBuildingContend reads them.
	/// </summary>
	public static Dictionary<string,int>[] eachBuildingCntsInStreet;

	/// <summary>
	/// Clone of the shared direction template, alive only while enableSelect(true) is in effect;
	/// its block_sheet child is the flashing sheet.
	/// </summary>
	GameObject m_directObject;
	GameObject m_flashSheet;
	GameObject m_curBuildingOn;
	/// <summary>
	/// Holds a building that has been sold or destroyed until its smoke effect finishes and
	/// afterSellEffect destroys it; m_curBuildingOn is cleared at once so buildingCtrlOnBlk already
	/// reads null.
	/// </summary>
	GameObject m_buildingWillDestroy;
	/// <summary>
	/// Popularity label in the UI; Update keeps it over the tile and scales it against camera zoom,
	/// and the popular setter writes its text and colour.
	/// </summary>
	GameObject m_textPopular;
	/// <summary>
	/// Two popup labels cloned in initInfoText: the first is used by addPopular, the second by
	/// addPopularSub and starts its tweens half a second later.
	/// </summary>
	GameObject m_hudTextPopular;
	GameObject m_hudTextPopular2;
	GameObject m_cardOn;
	/// <summary>
	/// Ownership sheet and frame; only normal blocks get them in init, so start and jail blocks
	/// leave both null.
	/// </summary>
	GameObject m_sheet;
	GameObject m_frame;

	/// <summary>
	/// Transforms of every tile on the map; findNext matches neighbours against it and the monopoly
	/// checks scan it for other owners' buildings.
	/// </summary>
	public static List<Transform> allTileList;

	/// <summary>
	/// Tiles grouped by street index, read by the predominance, contention and street-count methods
	/// through atStreet.
	/// </summary>
	public static List<tileBlock>[] streetsContainer;
	/// <summary>
	/// When non-zero, findNext only links the neighbour lying at this world offset, which forces
	/// one exit direction from this tile.
	/// </summary>
	public Vector3 m_onlyDirect;
	/// <summary>
	/// Local offset where a lone role stands; zero selects the default of 0.2 along local z, as
	/// applied in init.
	/// </summary>
	public Vector3 m_posRoleStandOffset = Vector3.zero;
	/// <summary>
	/// World position for a single role on this tile, computed once in init.
	/// </summary>
	Vector3 m_posRoleOn;
	/// <summary>
	/// Two stand offsets per street, indexed [atStreet][slot], used when two present roles share
	/// the tile; the five rows mean atStreet must be 0 to 4 here or the lookup throws.
	/// </summary>
	Vector3[][] m_differentPos = new Vector3[][] { new Vector3[]{ new Vector3( -0.25f, 0f, 0.25f), new Vector3( 0.25f, 0f, 0.0f)},
												   new Vector3[]{ new Vector3( 0.25f, 0f, 0.25f), new Vector3( 0.0f, 0f, -0.25f)},
												   new Vector3[]{ new Vector3( 0.25f, 0f, 0.25f), new Vector3( -0.25f, 0f, 0.0f)},
												   new Vector3[]{ new Vector3( 0.25f, 0f, 0.25f), new Vector3( -0.25f, 0f, 0.0f)},
												   new Vector3[]{ new Vector3( -0.25f, 0f, -0.25f), new Vector3( 0.0f, 0f, 0.25f)}
	};


	/// <summary>
	/// Set through the isStartBlock setter, so only one block holds the start role at a time.
	/// </summary>
	static tileBlock m_startBlock;
	static tileBlock m_jailBlock;
	BLOCK_TYPE m_blockType;
	int m_index;
	roleBase m_owner;
	/// <summary>
	/// Neighbour lists filled by findNext; a tile is added to the next list of the tile before it
	/// and that tile is added to its prev list, so the two lists mirror each other.
	/// </summary>
	List<tileBlock> m_prevBlockArr;
	List<tileBlock> m_nextBlksArr;
	/// <summary>
	/// Set once findNext has scanned this tile, which stops the recursive walk from visiting it
	/// again and ends loops.
	/// </summary>
	bool m_bFindFinish;
	/// <summary>
	/// Roles currently on the tile; setRoleOnBlock adds without duplicates and roleLeaveBlock
	/// removes.
	/// </summary>
	ArrayList m_rolesOn;


	/// <summary>
	/// True while the tile is offered as a selectable target; Update then flashes m_flashSheet.
	/// </summary>
	bool m_isEndleSelect = false;
	
	int m_flashStep;
	float m_enableSelFlashTimer;
	
	int m_streetIdx;
	/// <summary>
	/// Position of the tile within its street, used in building names and updateTileBuildingInfo
	/// calls.
	/// </summary>
	int m_order;

	int m_popular;
	/// <summary>
	/// Derived by the popular setter; it stays 0 until popular is first assigned.
	/// </summary>
	int m_landCost;

	bool m_sellLand;

	/// <summary>
	/// Shared pulse of the ownership frame alpha: only the start block's Update advances it, while
	/// every tile with an active frame applies the same value, so all frames pulse together.
	/// </summary>
	static int m_frmAlphaStep;
	static float m_curFrmAlpha;
	/// <summary>
	/// Random-colour flash window for the sheet; a zero m_nextRndColorTime means no flash is
	/// running.
	/// </summary>
	float m_nextRndColorTime;
	float m_endRndColorTime;


	bool m_isInitAddPopular = false;


	/// <summary>
	/// Saved state of this tile; the keys used are cardSernumOn, ownerOrder, popularOnTile and
	/// isAnyBuildingOn, and the whole dictionary is written under the tile's index on each change.
	/// </summary>
	Dictionary<string,string> m_tileSaveData;


	// static 暫存block prefab，勿自行設null
	private static GameObject m_blockDirectionTemp = null;
	/// <summary>
	/// Local position of a building above the tile surface, shared by every path that creates one.
	/// </summary>
	private static Vector3 m_buildingPos = new Vector3(0f,0.57f,0f);
	/// <summary>
	/// Sets up one tile and must run before findNext or any ownership call. The block kind comes
	/// from the GameObject name: a name containing "start" becomes the start block, one containing
	/// "jail" becomes the jail block, and every other name becomes a normal block that gets the
	/// sheet and frame children with ApplyShader attached.
	/// </summary>
	public void init() 
	{
		// The direction template is looked up once for all tiles and hidden so that only its
		// clones appear.
		if( m_blockDirectionTemp == null)
		{
			m_blockDirectionTemp = GameObject.Find("gameMain/commonGO/block_direction").gameObject;
			NGUITools.SetActive( m_blockDirectionTemp, false);
		}

		if( name.IndexOf("start") != -1)
		{
			// The setter also demotes any previous start block and records this one in
			// m_startBlock.
			isStartBlock = true;
		}
		else if ( name.IndexOf("jail") != -1) 
		{
			m_blockType = BLOCK_TYPE.BT_JAIL;
			m_jailBlock = this;
		}
		else
		{
			m_blockType = BLOCK_TYPE.BT_NORMAL;
			m_sheet = transform.FindChild("sheet").gameObject;
			m_sheet.AddComponent<ApplyShader>();
			m_frame = transform.FindChild("frm").gameObject;
			m_frame.AddComponent<ApplyShader>();
		}
		
		m_nextBlksArr = new List<tileBlock>();
		m_prevBlockArr = new List<tileBlock>();
		m_rolesOn = new ArrayList();
		m_bFindFinish = false;
		m_streetIdx = 0;
		m_tileSaveData = new Dictionary<string, string>();

		// The role stand point is found by shifting the tile in local space, reading its world
		// position and shifting back, so the offset follows the tile's parent rotation and scale;
		// with the default, local z is raised by 0.2 and then lowered by 0.2.
		if( m_posRoleStandOffset == Vector3.zero)
		{
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 0.2f);
			m_posRoleOn = transform.position;
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.2f);
		}
		else
		{
			transform.localPosition = new Vector3( transform.localPosition.x + m_posRoleStandOffset.x, transform.localPosition.y + m_posRoleStandOffset.y, transform.localPosition.z + m_posRoleStandOffset.z);
			m_posRoleOn = transform.position;
			transform.localPosition = new Vector3( transform.localPosition.x - m_posRoleStandOffset.x, transform.localPosition.y - m_posRoleStandOffset.y, transform.localPosition.z - m_posRoleStandOffset.z);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Random-colour flash started by playRndColor: the first change comes 0.02 s after the
		// call and further ones every 0.06 s, so the 0.8 s window gives roughly a dozen colours
		// before the owner colour is put back.
		if( m_nextRndColorTime != 0)
		{
			if( Time.time > m_nextRndColorTime)
			{
				m_nextRndColorTime = Time.time + 0.06f;
				m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color( Random.Range( 0.0f, 1.0f), Random.Range( 0.0f, 1.0f), Random.Range( 0.0f, 1.0f), 1.0f));
				
				if( Time.time > m_endRndColorTime)
				{
					m_nextRndColorTime = 0;
					// The restored colour is picked by roleType, so an owner of any other type
					// keeps the last random colour.
					if( m_owner.roleType == ROLE_TYPE.USER)
					{
						m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 0, 162, 232, 58));
					}
					else if( m_owner.roleType == ROLE_TYPE.ENEMY)
					{
						m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 237, 28, 36, 58));
					}
					else if( m_owner.roleType == ROLE_TYPE.NPC)
					{
						m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 255, 255, 0, 58));
					}
				}
			}
		}

		// Selection flash toggles every 0.33 s between fully transparent and translucent green,
		// starting transparent because enableSelect resets m_flashStep to 0.
		if( m_isEndleSelect )
		{
			if( Time.time > m_enableSelFlashTimer)
			{
				if( m_flashStep == 0)
				{
					m_flashSheet.GetComponent<Renderer>().material.color = new Color32( 0, 0, 0, 0);
					m_flashStep = 1;
				}
				else if( m_flashStep == 1)
				{
					m_flashSheet.GetComponent<Renderer>().material.color = new Color32( 0, 255, 0, 80);
					m_flashStep = 0;
				}
				
				m_enableSelFlashTimer = Time.time + 0.33f;
			}
		}

		// MoveTowards returns the target exactly once within one step, so the equality tests are
		// reliable; at 0.6 per second each half of the 0.1 to 0.4 swing takes half a second.
		if( m_blockType == BLOCK_TYPE.BT_START)
		{
			if( m_frmAlphaStep == 0)
			{
				m_curFrmAlpha = Mathf.MoveTowards( m_curFrmAlpha, 0.1f, 0.6f * Time.deltaTime);
				if( m_curFrmAlpha == 0.1f)
				{
					m_frmAlphaStep = 1;
				}
			}
			else
			{
				m_curFrmAlpha = Mathf.MoveTowards( m_curFrmAlpha, 0.4f, 0.6f * Time.deltaTime);
				if( m_curFrmAlpha == 0.4f)
				{
					m_frmAlphaStep = 0;
				}
			}
		}

		// m_frame is null on start and jail blocks, so the check is needed before applying the
		// shared alpha.
		if( m_frame != null && m_frame.activeSelf == true)
		{
			m_frame.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color( 1.0f, 1.0f, 1.0f, m_curFrmAlpha));
		}

		// The label is placed over a point 0.2 ahead of the tile in local z, using the same
		// temporary shift as init; it is only moved while the label is active and visible.
		if( m_textPopular && m_textPopular.activeSelf == true && m_textPopular.GetComponent<UILabel>().isVisible == true)
		{
			transform.localPosition += new Vector3( 0f, 0f, 0.2f);
			m_textPopular.transform.position = utilityFunc.translate3DPosToUI( transform.position, globalObject.uiCamera);
			transform.localPosition += new Vector3( 0f, 0f, -0.2f);

			// The label scales by reference field of view over current field of view, for example
			// 30 over 60 gives 0.5 when the camera zooms out.
			if( Camera.main.fieldOfView != globalObject.Instance.mainGameLogic.cameraFieldView)
			{
				float sc = globalObject.Instance.mainGameLogic.cameraFieldView / Camera.main.fieldOfView;
				m_textPopular.transform.localScale = new Vector3( sc, sc, sc);
			}
			else
			{
				m_textPopular.transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Central writer for the tile's save data: a null value deletes the key, any other value adds
	/// or replaces it, and the whole dictionary is then stored under the tile index. In teach mode
	/// nothing is recorded, including the final store.
	/// </summary>
	void setTileSaveData( string key, string value)
	{
		if( globalObject.isTeachMode)
		{
			return;
		}

		if( value == null)
		{
			if( m_tileSaveData.ContainsKey( key))
			{
				m_tileSaveData.Remove(key);
			}
		}
		else
		{
			if( m_tileSaveData.ContainsKey( key))
			{
				m_tileSaveData[key] = value;
			}
			else
			{
				m_tileSaveData.Add( key, value);
			}
		}
		
		gameScnLogic.setGameSaveData("tile", m_index.ToString(), m_tileSaveData);
	}

	/// <summary>
	/// Replaces the save dictionary with string forms of the loaded values; it must run before
	/// setTileLastStateInGame, which reads these keys. A null value in the input would throw at
	/// ToString.
	/// </summary>
	public void loadTileSaveData( Dictionary<string,object> saveDataDic)
	{
		m_tileSaveData = new Dictionary<string, string>();

		foreach( KeyValuePair<string,object> it in saveDataDic)
		{
			m_tileSaveData.Add( it.Key, it.Value.ToString());
		}
	}

	/// <summary>
	/// Rebuilds card, owner, popularity and building from the loaded save dictionary. The owner and
	/// popular setters write their keys back while restoring, and the final call stores the whole
	/// dictionary again.
	/// </summary>
	public void setTileLastStateInGame()
	{
		int sernum;
		if( m_tileSaveData.ContainsKey("cardSernumOn"))
		{
			sernum = System.Convert.ToInt32( m_tileSaveData["cardSernumOn"]);
			// -1 is what removeCard saves, meaning no card; below 1000 is a destiny card whose
			// info sits at sernum - 1, so serial 1 maps to infos[0], and anything else is a trick
			// card looked up by serial.
			if( sernum != -1)
			{
				CARD_TYPE cType;
				if( sernum < 1000)
				{
					cType = CARD_TYPE.DESTINY;
				}
				else
				{
					cType = CARD_TYPE.TRICK;
				}

				addCard( gameScnLogic.cardTmp, cType);
				if( cType == CARD_TYPE.TRICK)
				{
					trickCardInfo tInfo = trickCardLogic.getTrickCardInfo( sernum);
					cardOn.GetComponent<card>().trickCardInfo = tInfo;
					cardOn.GetComponent<card>().sno = tInfo.serNum;
					cardOn.GetComponent<card>().title = tInfo.title;
				}
				else if( cType == CARD_TYPE.DESTINY)
				{
					destinyInfo dTmp = destinyCards.infos[sernum - 1];
					cardOn.GetComponent<card>().destinyCardInfo = dTmp;
					cardOn.GetComponent<card>().sno = dTmp.serNum;
					cardOn.GetComponent<card>().title = dTmp.title;
				}
			}
		}

		if( m_tileSaveData.ContainsKey("ownerOrder"))
		{
			int ownerOrder = System.Convert.ToInt32( m_tileSaveData["ownerOrder"]);
			// An owner order of -1 maps to the system role, the same order the owner setter
			// colours yellow; any other value indexes allRolesArr directly.
			if( ownerOrder == -1)
			{
				owner = globalObject.Instance.mainGameLogic.systemRole;
			}
			else
			{
				owner = globalObject.Instance.mainGameLogic.allRolesArr[ownerOrder];
			}

			owner.addOwnBlock(this);
			globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, null, owner);
		}
		
		if( m_tileSaveData.ContainsKey("popularOnTile"))
		{
			popular = System.Convert.ToInt32( m_tileSaveData["popularOnTile"]);
		}
		
		if( m_tileSaveData.ContainsKey("isAnyBuildingOn"))
		{
			sernum = System.Convert.ToInt32( m_tileSaveData["isAnyBuildingOn"]);

			// The restored building gets no info or owner of its own here, because the
			// parameterless addBuildingOn only creates the object.
			if( sernum == 1)
			{
				addBuildingOn();
			}
		}
		
		setTileSaveData( string.Empty, null);
	}

	/// <summary>
	/// Takes the popularity label and hangs two popup labels under it. The second popup's scale,
	/// position and alpha tweens are each delayed 0.5 s beyond the template's delay, so a change
	/// shown with addPopularSub appears after one shown with addPopular.
	/// </summary>
	public void initInfoText( GameObject textObj)
	{
		m_textPopular = textObj;
		NGUITools.SetActive( m_textPopular, true);

		m_hudTextPopular = NGUITools.AddChild( m_textPopular, globalObject.Instance.hudTextTemp);
		m_hudTextPopular.GetComponent<UILabel>().color = Color.green;
		m_hudTextPopular.GetComponent<UILabel>().effectColor = new Color( 0, 0.3f, 0, 1);
		NGUITools.SetActive( m_hudTextPopular, false);

		m_hudTextPopular2 = NGUITools.AddChild( m_textPopular, globalObject.Instance.hudTextTemp);
		m_hudTextPopular2.GetComponent<UILabel>().color = Color.green;
		m_hudTextPopular2.GetComponent<UILabel>().effectColor = new Color( 0, 0.3f, 0, 1);
		UITweener twTmp;
		twTmp= m_hudTextPopular2.GetComponent<TweenScale>();
		twTmp.delay += 0.5f;
		twTmp= m_hudTextPopular2.GetComponent<TweenPosition>();
		twTmp.delay += 0.5f;
		twTmp= m_hudTextPopular2.GetComponent<TweenAlpha>();
		twTmp.delay += 0.5f;
		NGUITools.SetActive( m_hudTextPopular2, false);
	}

	/// <summary>
	/// Builds the board graph depth-first from this tile. Each of the four unit offsets (right,
	/// left, forward, back) is tried, narrowed by dirIdx or m_onlyDirect. For each direction the
	/// first tile in allTileList at exactly that world position becomes a next tile, unless it is
	/// already one of this tile's prev tiles, so the tile we came from is never linked forward.
	/// Recursion then continues into each next tile and stops at the start block and at tiles
	/// already scanned.
	/// </summary>
	public void findNext( int dirIdx = -1)
	{
		if( m_bFindFinish)
		{
			return;
		}
		
		Vector3[] arrDirPos = new Vector3[] {transform.position + Vector3.right, 
											transform.position + Vector3.left, 
											transform.position + Vector3.forward, 
											transform.position + Vector3.back};
		
		for( int i = 0; i < arrDirPos.Length; i++)
		{
			if( dirIdx != -1 && i != dirIdx)
			{
				continue;
			}
			
			if( !m_onlyDirect.Equals( Vector3.zero))
			{
				if( !arrDirPos[i].Equals(transform.position + m_onlyDirect))
				{
					continue;
				}
			}
			
			foreach( Transform itTf in allTileList)
			{
				if( itTf == transform)
				{
					continue;
				}
				
				bool bSkip = false;
				foreach( tileBlock itBlk in m_prevBlockArr)
				{
					if( itTf == itBlk.transform)
					{
						bSkip = true;
						break;
					}
				}
				
				if( bSkip)
				{
					continue;
				}
				
				
				// Exact Vector3 equality is used, so tiles must sit on whole-unit spacing for
				// neighbours to be found.
				if( itTf.position == arrDirPos[i])
				{
					m_nextBlksArr.Add( itTf.GetComponent<tileBlock>());
					itTf.GetComponent<tileBlock>().preBlocks.Add(this);
					break;
				}
				
			}
		}
		
		// The flag is set before recursing, so a path that loops back reaches this tile and
		// returns at once.
		m_bFindFinish = true;
		
		foreach( tileBlock itBlk in m_nextBlksArr)
		{
			if( itBlk.GetComponent<tileBlock>().isStartBlock == false)
			{
				itBlk.GetComponent<tileBlock>().findNext(-1);
			}
		}
	}
	
	public bool isAnyRoleOn()
	{
		if( m_rolesOn.Count > 0)
		{
			return true;
		}
		
		return false;
	}

	public bool isAnyCardOn()
	{
		if( m_cardOn)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// After the role is removed, a single remaining role that is not in jail moves back to the
	/// tile's centre stand point.
	/// </summary>
	public void roleLeaveBlock( roleBase role)
	{
		if( m_rolesOn.Contains(role))
		{
			m_rolesOn.Remove(role);
		}
		
		if( m_rolesOn.Count == 1 && (m_rolesOn[0] as roleBase).isInJail == false)
		{
			(m_rolesOn[0] as roleBase).transform.position = m_posRoleOn;
		}
	}

	/// <summary>
	/// Called for each tile a role moves over without stopping. On the start block a forward pass
	/// grants 20 skill points and counts a pass. On other tiles, special skill 7 or 1006 adds to
	/// the role's pass accumulators: 5 skill for each normal tile of the other role that carries a
	/// building, and 100 cash per tile for a USER role or 50 for others.
	/// </summary>
	public void rolePassBlock( roleBase role)
	{
		if( m_blockType == BLOCK_TYPE.BT_START)
		{
			if( !role.isBackMove)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "獲得技術點20", 0.6f);
				globalObject.Instance.mainGameLogic.roleSkillAdd( role, 20);

				++role.passStartTileTimes;
			}
		}
		else
		{
			if( role.checkIsSpecialSkillOn(7) || role.checkIsSpecialSkillOn(1006))
			{
				if( m_blockType == BLOCK_TYPE.BT_NORMAL && owner == role.otherRole && buildingCtrlOnBlk != null)
				{
					role.passSkillAdd += 5;
				}

				if( role.roleType == ROLE_TYPE.USER)
				{
					role.passCashAdd += 100;
				}
				else
				{
					role.passCashAdd += 50;
				}
			}
		}
	}

	/// <summary>
	/// Places a role on the tile where it stops. Stopping on the start block, other than by direct
	/// move and with restTimes at 0, grants 30 skill points and plays a sound; the pass count rises
	/// only when isDirectMove is false.
	/// </summary>
	public void setRoleOnBlock( roleBase role, bool isDirectMove = false)
	{
		if( role.actStep != ROLE_ACT_STEP.ROLE_DIRECT_MOVE && m_blockType == BLOCK_TYPE.BT_START)
		{
			if( role.restTimes == 0)
			{
				ArrayList parm = new ArrayList();
				parm.Add( role.nickname);
				parm.Add( "30");
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "{0}停留在起點上，可獲得技術點{1}", parm, 1.2f);
				
				globalObject.Instance.mainGameLogic.roleSkillAdd( role, 30);			

				globalObject.Instance.playSnd( 47);
				
				if( !isDirectMove)
				{
					++role.passStartTileTimes;
				}
			}
		}
		
		if( m_rolesOn.Contains(role) == false)
		{
			m_rolesOn.Add(role);
		}
		
		// Only roles not in jail count toward the layout; with these two-entry offset rows the
		// spread case means exactly two such roles, for example on street 1 they stand at (0.25,
		// 0, 0.25) and (0, 0, -0.25) from the tile.
		int roleCntInAlive = 0;
		foreach( roleBase itrole in m_rolesOn)
		{
			if( itrole.isInJail == false)
			{
				++roleCntInAlive;
			}
		}
		
		// Tokens are spread only when 2 or more present roles fit this street's offset set, one
		// slot per role; with more the tokens stay where they are.
		if( roleCntInAlive > 1 && roleCntInAlive < m_differentPos[atStreet].Length + 1)
		{
			int idx = 0;
			foreach( roleBase itrole in m_rolesOn)
			{
				// A kidnapped role keeps its position and takes no slot.
				if( itrole.isKidnapped == false)
				{
					itrole.transform.position = transform.position + m_differentPos[atStreet][idx];
					++idx;
				}
			}
		}
		else if( roleCntInAlive == 1)
		{
			role.transform.position = posRoleOn;
		}
	}

	/// <summary>
	/// Turns the selectable highlight on or off. On, it clones the direction template as a child,
	/// lays it flat with a 90° turn about x, starts the flash in Update and returns the arrowTarget
	/// of the block_sheet child. Off, it destroys the clone and returns null.
	/// </summary>
	public arrowTarget enableSelect( bool enable)
	{
		m_isEndleSelect = enable;
		if( m_isEndleSelect)
		{
			m_flashStep = 0;
			m_enableSelFlashTimer = Time.time;
			m_directObject = NGUITools.AddChild( gameObject, m_blockDirectionTemp);
			m_flashSheet = m_directObject.transform.FindChild("block_sheet").gameObject;
			m_directObject.transform.localPosition = Vector3.zero;
			m_directObject.transform.localRotation = Quaternion.Euler( new Vector3( 90f, 0f, 0f));
			NGUITools.SetActive( m_directObject, true);
			return m_directObject.transform.FindChild("block_sheet").GetComponent<arrowTarget>();
		}
		else
		{
			NGUITools.Destroy( m_directObject);
		}
		return null;
	}

	/// <summary>
	/// Creates a bare building object on the tile, used when restoring a save: it sets no building
	/// info, owner or combo flags. Names follow building_{street+1}_{order+1}, so street 0, order 4
	/// gives building_1_5.
	/// </summary>
	public void addBuildingOn()
	{
		m_curBuildingOn = NGUITools.AddChild( gameObject, buildingTextures.getBuildingTemplate());
		setTileSaveData( "isAnyBuildingOn", "1");
		m_curBuildingOn.transform.localPosition = m_buildingPos;
		m_curBuildingOn.AddComponent<buildingCtrl>();
		m_curBuildingOn.SetActive( true);
		m_curBuildingOn.GetComponent<buildingCtrl>().isNormalSize = true;
		m_curBuildingOn.GetComponent<buildingCtrl>().initST();
		m_curBuildingOn.GetComponent<buildingCtrl>().blockOn = this;
		m_curBuildingOn.name = "building_" + (m_streetIdx + 1).ToString() + "_" + (m_order + 1).ToString();
	}
	
	/// <summary>
	/// Creates a building of the given info for a role, records it in the save data and sets the
	/// role as owner. Combo flags are not recomputed here.
	/// </summary>
	public void addBuildingOn( roleBase role, buildingInfo bdIf, bool isTarget = false)
	{
		m_curBuildingOn = NGUITools.AddChild( gameObject, buildingTextures.getBuildingTemplate());
		setTileSaveData( "isAnyBuildingOn", "1");
		m_curBuildingOn.transform.localPosition = m_buildingPos;
		m_curBuildingOn.AddComponent<buildingCtrl>();
		m_curBuildingOn.SetActive( true);
		m_curBuildingOn.GetComponent<buildingCtrl>().isNormalSize = true;
		m_curBuildingOn.GetComponent<buildingCtrl>().initST();
		m_curBuildingOn.GetComponent<buildingCtrl>().blockOn = this;
		m_curBuildingOn.GetComponent<buildingCtrl>().isTarget = isTarget;
		
		m_curBuildingOn.name = "building_" + (m_streetIdx + 1).ToString() + "_" + (m_order + 1).ToString();
		
		buildingTextures.setBuildMeshTexture( m_curBuildingOn, bdIf.modal);
		
		// buildingCtrlOnBlk reads the component from m_curBuildingOn, so it refers to the building
		// just created.
		buildingCtrlOnBlk.blockOn = this;
		buildingCtrlOnBlk.info = bdIf;
		owner = role;
		role.addOwnBlock(this);

		globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, buildingCtrlOnBlk, owner);
	}
	
	/// <summary>
	/// Moves the tile to a new owner. A special building keeps only its owner change, tip, effects
	/// and delayed state message. Any other tile first has the building removed from the old owner,
	/// its combo flags undone and its buff icons handed over, and only then takes the new owner and
	/// recomputes combos for it. An empty plot reads owner.nickname for the tip, so the tile must
	/// have an owner.
	/// </summary>
	public void changeOwer( roleBase newOwner)
	{
		if( buildingCtrlOnBlk && buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
		{
			// 不應該會有相剋
			buildingCtrlOnBlk.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_MAX);
			
			// sys tip
			ArrayList tips = new ArrayList();
			// When the system role sold it, the old owner keeps its lists, because its building
			// and block are only removed from non-system owners.
			if( owner == globalObject.Instance.mainGameLogic.systemRole)
			{
				tips.Add( newOwner.nickname);
				tips.Add( buildingCtrlOnBlk.info.name);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》買下了【{1}】", tips, 1.4f);
			}
			else
			{
				tips.Add( newOwner.nickname);
				tips.Add( owner.nickname);
				tips.Add( buildingCtrlOnBlk.info.name);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》買下了《{1}》的【{2}】", tips, 1.4f);
				
				owner.removeOwnBuilding( buildingCtrlOnBlk);
				owner.removeOwnBlock( this);
			}
			
			newOwner.addOwnBlock(this);
			owner = newOwner;
			globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, buildingCtrlOnBlk, owner);
			
			playRndColor();
			buildingCtrlOnBlk.playRingEffect();
			buildingCtrlOnBlk.playRndColor();
			
			// The special buildings counted are those of the current acting role; the count is
			// compared with 5 only for the leading role.
			int cnt = 0;
			foreach( buildingCtrl bc in roleBase.curActRole.ownBuildingsArr)
			{
				if( bc.info.type == BUILDING_TYPE.SPEC)
				{
					++cnt;
				}
			}
			
			if( newOwner == globalObject.Instance.leadingRole)
			{
				if( cnt == 5)
				{
					clItems.infos[22].onConditionFinish();
					globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 3.0f, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 2.5f, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 2.5f, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if( buildingCtrlOnBlk == false)
			{
				// sys tip
				ArrayList tips = new ArrayList();
				tips.Add( newOwner.nickname);
				tips.Add( owner.nickname);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》買下了《{1}》的【空地】", tips, 1.4f);
			}
			
			if( buildingCtrlOnBlk)
			{
				if( buildingCtrlOnBlk.isTarget)
				{
					buildingCtrlOnBlk.isTarget = false;
				}
				
				// A system owner only drops the building from its list, without combo flag removal
				// or removeOwnBuilding.
				if( owner != globalObject.Instance.mainGameLogic.systemRole)
				{
					buildingCtrlOnBlk.removeProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MAX);
					owner.removeOwnBuilding( buildingCtrlOnBlk);
				}
				else
				{
					owner.ownBuildingsArr.Remove( buildingCtrlOnBlk);
				}
			}
			
			owner.removeOwnBlock( this);
			
			// The removal combo pass runs while owner still names the old owner, because
			// updateBuildingCombo and its street counts work on the role passed in.
			if( buildingCtrlOnBlk)
			{
				// owner == other 不應該發生
				if( owner != globalObject.Instance.mainGameLogic.systemRole)
				{
					updateBuildingCombo( owner, buildingCtrlOnBlk, true);
				}
				
				// Buff icons are removed from the old owner, the old owner's remaining building
				// icons are then rebuilt, and finally the same effects are added to the new owner.
				foreach( KeyValuePair<int,trickCardInfo> it in buildingCtrlOnBlk.trickEffects)
				{
					globalObject.Instance.mainGameLogic.removeBuffIcon<trickCardInfo>( owner, ICON_TYPE.TRICK, it.Value);
				}
				foreach( KeyValuePair<int,destinyInfo> it in buildingCtrlOnBlk.destinyEffects)
				{
					globalObject.Instance.mainGameLogic.removeBuffIcon<destinyInfo>( owner, ICON_TYPE.DESTINY, it.Value);
				}
				
				// 要加回去自己的buildingeffect
				owner.reAddAllBuildingBufIcon();

				foreach( KeyValuePair<int,trickCardInfo> it in buildingCtrlOnBlk.trickEffects)
				{
					globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>( newOwner, ICON_TYPE.TRICK, it.Value);
				}
				foreach( KeyValuePair<int,destinyInfo> it in buildingCtrlOnBlk.destinyEffects)
				{
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>( newOwner, ICON_TYPE.DESTINY, it.Value);
				}
			}
			
			newOwner.addOwnBlock(this);
			owner = newOwner;
			globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, buildingCtrlOnBlk, owner);
			
			if( buildingCtrlOnBlk)
			{
				updateBuildingCombo( newOwner, buildingCtrlOnBlk);
			}
			
			playRndColor();
			
			if( buildingCtrlOnBlk)
			{
				buildingCtrlOnBlk.playRingEffect();
				buildingCtrlOnBlk.playRndColor();
				
				// special 建物被佔領即時結束
				if( globalObject.Instance.mainGameLogic.situationTip.tipsListCnt > 0)
				{
					globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 3.8f, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 1.9f, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				globalObject.Instance.mainGameLogic.delaySetGameStep( gameScnLogic.GAME_STEP.NEXT_ROLE, 1.9f);
			}
		}
	}
	
	/// <summary>
	/// Replaces the building on the tile with a new type. With the strong-negotiation flag on the
	/// current acting role, the price is handed to runSSkillDiscount as type 1 and nothing else
	/// happens here. Otherwise the old building is sold back for half its cost at its current
	/// level, and the new cost is looked up at the same level.
	/// </summary>
	public void roleRebuildThis( roleBase role, buildingInfo bdIf, int spendAfterDiscount = -1)
	{
		if( roleBase.curActRole.checkIsSpecialSkillFlag(CHARACTER_IDX.STRONG_NEGOTIATION))
		{
			// 金錢折扣
			SSkillDiscountInfo ssdTmp = new SSkillDiscountInfo();
			ssdTmp.buyer = role;
			ssdTmp.seller = role;
			ssdTmp.spend = bdIf.cost[ buildingCtrlOnBlk.curLevel];
			ssdTmp.discountType = 1;
			ssdTmp.buildInfo = bdIf;
			ssdTmp.curTileOn = this;
			
			roleBase.curActRole.runSSkillDiscount( ssdTmp);
		}
		else
		{
			GameObject oldObj = m_curBuildingOn;
			buildingCtrl oldBdCtrl = oldObj.GetComponent<buildingCtrl>();

			int spend = 0;
			// Integer division rounds down: an old cost of 301 at the current level gives 150.
			int sellPrice = oldBdCtrl.info.cost[oldBdCtrl.curLevel] / 2;
			// A preset discounted spend replaces the listed cost. Trick 5003 makes it free and is
			// used up, and the doubling trick doubles only the new cost: new 300 with sell price
			// 100 gives 200, or 500 when doubled.
			if( spendAfterDiscount != -1)
			{
				if( role.trickEffects.ContainsKey(5003))
				{
					spend = 0;
					globalObject.Instance.mainGameLogic.removeBuffIcon( role, ICON_TYPE.TRICK, 5003);
					role.trickEffects.Remove(5003);
				}
				else if( role.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
				{
					spend = 2 * spendAfterDiscount - sellPrice;
				}
				else
				{
					spend = spendAfterDiscount - sellPrice;
				}
			}
			else if( role.trickEffects.ContainsKey(5003))
			{
				spend = 0;
				globalObject.Instance.mainGameLogic.removeBuffIcon( role, ICON_TYPE.TRICK, 5003);
				role.trickEffects.Remove(5003);
			}
			else if( role.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
			{
				spend = 2 * bdIf.cost[buildingCtrlOnBlk.curLevel] - sellPrice;
			}
			else
			{
				spend = bdIf.cost[ buildingCtrlOnBlk.curLevel] - sellPrice;
			}
			
			// A sell price above the new cost would give a negative spend, so it is floored at 0.
			// This method does not change the role's cash; spend is shown in the tip and stored as
			// priceBuy.
			if( spend < 0)
			{
				spend = 0;
			}
			
			// A same-type rebuild is passed to updateBuildingCombo as isTwoTypeTheSame, which
			// skips the affiliate recheck for both the removal and the addition.
			bool keepUpgrade = false;
			if( oldBdCtrl.info.type == bdIf.type)
			{
				keepUpgrade = true;
			}
			
			ArrayList tips = new ArrayList();
			tips.Add( role.nickname);
			tips.Add( spend.ToString());
			tips.Add( oldBdCtrl.info.name);
			tips.Add( bdIf.name);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》花費{1}把【{2}】改建成了【{3}】", tips, 1.7f);
			
			// The removal pass runs before the old object is replaced, because updateBuildingCombo
			// also inspects buildingCtrlOnBlk, which still points at the old building here.
			role.removeOwnBuilding( oldBdCtrl);
			gameScnLogic.setGameSaveData("building", m_index.ToString(), null);
			updateBuildingCombo( owner, oldBdCtrl, true, keepUpgrade);
			
			foreach( KeyValuePair<int,trickCardInfo> it in oldBdCtrl.trickEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<trickCardInfo>( owner, ICON_TYPE.TRICK, it.Value);
			}
			foreach( KeyValuePair<int,destinyInfo> it in oldBdCtrl.destinyEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<destinyInfo>( owner, ICON_TYPE.DESTINY, it.Value);
			}
			
			// 要加回去自己的buildingeffect
			owner.reAddAllBuildingBufIcon();
			
			NGUITools.Destroy( oldObj);
			m_curBuildingOn = NGUITools.AddChild( gameObject, buildingTextures.getBuildingTemplate());
			buildingTextures.setBuildMeshTexture( m_curBuildingOn, bdIf.modal);
			m_curBuildingOn.transform.localPosition = m_buildingPos;
			m_curBuildingOn.AddComponent<buildingCtrl>();
			m_curBuildingOn.SetActive( true);
			m_curBuildingOn.GetComponent<buildingCtrl>().initST();
			m_curBuildingOn.GetComponent<buildingCtrl>().blockOn = this;
			m_curBuildingOn.name = "building_" + (m_streetIdx + 1).ToString() + "_" + (m_order + 1).ToString();
			
			buildingCtrlOnBlk.info = bdIf;
			buildingCtrlOnBlk.priceBuy = spend;
			// The new building starts at level 0 even though its price used the old building's
			// level.
			buildingCtrlOnBlk.curLevel = 0;

			globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, buildingCtrlOnBlk, owner);

			role.updateOwnBlock(this);
			updateBuildingCombo( role, buildingCtrlOnBlk, false, keepUpgrade);
			
			// Special skill flag 6 or 1004 is turned into the on state once this action is done.
			if( role.checkIsSpecialSkillFlag(6) || role.checkIsSpecialSkillFlag(1004))
			{
				role.isSpecialSkillOn = true;
				role.isSpecialSkillFlag = false;
			}
		}
	}
	
	/// <summary>
	/// Buys an empty plot or opens a building on it for a role. Without a preset spend, the leading
	/// role gets one 5% discount per potential entry equal to 9, each one floored. With the
	/// strong-negotiation flag, the price is handed to runSSkillDiscount as type 0 and the method
	/// returns before ownership changes.
	/// </summary>
	public void roleBuyThis( roleBase role, buildingInfo bdIf, int spendAfterDiscount = -1, bool isNotNeedSkill = false)
	{
		int potentialDiscountCnt = 0;
		if( spendAfterDiscount == -1 && role == globalObject.Instance.leadingRole)
		{
			foreach( int potential in role.selCharacterInfo.potentialList)
			{
				if( potential == 9)
				{
					++potentialDiscountCnt;
				}
			}
		}

		if( bdIf.type != BUILDING_TYPE.NONE)
		{
			// 金錢折扣
			if( role.checkIsSpecialSkillFlag(CHARACTER_IDX.STRONG_NEGOTIATION))
			{
				SSkillDiscountInfo ssdTmp = new SSkillDiscountInfo();
				ssdTmp.buyer = role;
				ssdTmp.seller = role;

				// A role that already owns the land pays only the building cost; otherwise the
				// land cost is added.
				if( owner == role)
				{
					ssdTmp.spend = bdIf.cost[0];
				}
				else
				{
					ssdTmp.spend = bdIf.cost[0] + landCost;
				}

				for( int i = 0; i < potentialDiscountCnt; i++)
				{
					ssdTmp.spend = Mathf.FloorToInt( 0.95f * ssdTmp.spend);
				}
				ssdTmp.discountType = 0;
				ssdTmp.buildInfo = bdIf;
				ssdTmp.curTileOn = this;

				role.runSSkillDiscount( ssdTmp);
				return;
			}
			else if( role.checkIsSpecialSkillFlag(6) || role.checkIsSpecialSkillFlag(1004))
			{
				role.isSpecialSkillOn = true;
				role.isSpecialSkillFlag = false;
			}
			
			m_curBuildingOn = NGUITools.AddChild( gameObject, buildingTextures.getBuildingTemplate());
			setTileSaveData( "isAnyBuildingOn", "1");
			buildingTextures.setBuildMeshTexture( m_curBuildingOn, bdIf.modal);
			m_curBuildingOn.transform.localPosition = m_buildingPos;
			m_curBuildingOn.AddComponent<buildingCtrl>();
			m_curBuildingOn.SetActive( true);
			m_curBuildingOn.GetComponent<buildingCtrl>().initST();
			m_curBuildingOn.GetComponent<buildingCtrl>().blockOn = this;
			buildingCtrlOnBlk.isNotNeedSkillPt = isNotNeedSkill;
			m_curBuildingOn.name = "building_" + (m_streetIdx + 1).ToString() + "_" + (m_order + 1).ToString();
			
			buildingCtrlOnBlk.info = bdIf;
			buildingCtrlOnBlk.curLevel = 0;
			
			// The price is a preset spend, or building cost, or building cost plus land. The
			// doubling trick applies afterwards, and the discounts last: cost 300 plus land 205 is
			// 505, doubled is 1010, and one discount floors 959.5 to 959.
			if( spendAfterDiscount != -1)
			{
				buildingCtrlOnBlk.priceBuy = spendAfterDiscount;
			}
			else if( owner == role)
			{
				buildingCtrlOnBlk.priceBuy = bdIf.cost[0];
			}
			else
			{
				buildingCtrlOnBlk.priceBuy = bdIf.cost[0] + landCost;
			}

			if( role.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
			{
				buildingCtrlOnBlk.priceBuy *= 2;
			}

			for( int i = 0; i < potentialDiscountCnt; i++)
			{
				buildingCtrlOnBlk.priceBuy = Mathf.FloorToInt( 0.95f * buildingCtrlOnBlk.priceBuy);
			}
			
			ArrayList tips = new ArrayList();
			tips.Add( role.nickname);
			tips.Add( buildingCtrlOnBlk.priceBuy.ToString());
			tips.Add( bdIf.name);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》花費{1}開了一家【{2}】", tips, 1.4f);
		}
		else
		{
			// 空地折扣
			if( roleBase.curActRole.checkIsSpecialSkillFlag(CHARACTER_IDX.STRONG_NEGOTIATION))
			{
				SSkillDiscountInfo ssdTmp = new SSkillDiscountInfo();
				ssdTmp.buyer = role;
				ssdTmp.seller = role;
				ssdTmp.spend = landCost;
				for( int i = 0; i < potentialDiscountCnt; i++)
				{
					ssdTmp.spend = Mathf.FloorToInt( 0.95f * ssdTmp.spend);
				}
				ssdTmp.discountType = 0;
				ssdTmp.buildInfo = null;
				ssdTmp.curTileOn = this;
				
				roleBase.curActRole.runSSkillDiscount( ssdTmp);
				return;
			}
			
			// An empty plot costs landCost, doubled by the trick and then discounted the same way;
			// the negative price is sent as onBuildingBought, and the cash for a building purchase
			// is not changed in this method.
			int price = landCost;
			if( role.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
			{
				price *= 2;
			}

			for( int i = 0; i < potentialDiscountCnt; i++)
			{
				price = Mathf.FloorToInt( 0.95f * price);
			}
			
			ArrayList tips = new ArrayList();
			tips.Add( role.nickname);
			tips.Add( price.ToString());
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》花費{1}購買了【空地】", tips, 1.4f);

			globalObject.Instance.mainGameLogic.SendMessage("onBuildingBought", -price, SendMessageOptions.DontRequireReceiver);
		}
		
		// Ownership is assigned before the combo pass so that per-street checks see the buyer as
		// owner.
		if( owner != role)
		{
			owner = role;
			role.addOwnBlock(this);
		}
		else
		{
			if( bdIf.type != BUILDING_TYPE.NONE)
			{
				role.updateOwnBlock(this);
			}
		}

		if( bdIf.type != BUILDING_TYPE.NONE)
		{
			updateBuildingCombo( role, buildingCtrlOnBlk);
		}

		globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, buildingCtrlOnBlk, owner);
	}
	
	/// <summary>
	/// Sells the building, and the land too when isSellLand is true. The building is hidden at once
	/// and destroyed by afterSellEffect after its smoke effect, while combo flags and buff icons
	/// are undone immediately. Gain is the cost at the current level plus landCost when land is
	/// sold, for example 300 plus 150 gives 450, paid to the owner before ownership is cleared.
	/// With no building and land not sold, nothing happens.
	/// </summary>
	public void roleSellThis( bool isSellLand)
	{
		m_sellLand = isSellLand;

		if(buildingCtrlOnBlk)
		{
			owner.removeOwnBuilding( buildingCtrlOnBlk);
		
			updateBuildingCombo( owner, buildingCtrlOnBlk, true);

			foreach( KeyValuePair<int,trickCardInfo> it in buildingCtrlOnBlk.trickEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<trickCardInfo>( owner, ICON_TYPE.TRICK, it.Value);
			}
			foreach( KeyValuePair<int,destinyInfo> it in buildingCtrlOnBlk.destinyEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<destinyInfo>( owner, ICON_TYPE.DESTINY, it.Value);
			}
			
			// 要加回去自己的buildingeffect
			owner.reAddAllBuildingBufIcon();
			gameScnLogic.setGameSaveData("building", m_index.ToString(), null);

			buildingCtrlOnBlk.transform.localScale = Vector3.zero;
			buildingCtrlOnBlk.playSmokeEffect( afterSellEffect);
			setTileSaveData( "isAnyBuildingOn", "0");
			gameScnLogic.setGameSaveData("building", m_index.ToString(), null);
			
			int gain = buildingCtrlOnBlk.info.cost[ buildingCtrlOnBlk.curLevel];
			
			if( isSellLand == true)
			{
				gain += landCost;
			}

			ArrayList tips = new ArrayList();
			// The tip names the current acting role while the cash goes to the tile's owner.
			tips.Add( roleBase.curActRole.nickname);
			tips.Add( buildingCtrlOnBlk.nameShowOut);
			tips.Add( gain.ToString());
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》售出了手中的【{1}】，回收資金{2}", tips, 1.4f);
			
			globalObject.Instance.mainGameLogic.roleCashAdd( owner, gain);
			
			if( isSellLand == true)
			{
				owner.removeOwnBlock( this);
				owner = null;
			}
			
			// special 建物被出售即時結束
			if( globalObject.Instance.mainGameLogic.situationTip.tipsListCnt > 0)
			{
				globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 3.8f, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				globalObject.Instance.mainGameLogic.SendMessage("onBuildingStateChange", 1.9f, SendMessageOptions.DontRequireReceiver);
			}
			
			m_buildingWillDestroy = m_curBuildingOn;
			m_curBuildingOn = null;
		}
		else
		{
			if( m_sellLand)
			{
				int gain = landCost;
				
				ArrayList tips = new ArrayList();
				tips.Add( roleBase.curActRole.nickname);
				tips.Add( gain.ToString());
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》售出了手中的【空地】，回收資金{1}", tips, 1.4f);

				globalObject.Instance.mainGameLogic.roleCashAdd( owner, gain);

				owner.removeOwnBlock( this);
				owner = null;
			}
		}
	}

	/// <summary>
	/// Starts the random-colour flash in Update and plays sound 41.
	/// </summary>
	public void playRndColor()
	{
		globalObject.Instance.playSnd(41);
		m_nextRndColorTime = Time.time + 0.02f;
		m_endRndColorTime = Time.time + 0.8f;
	}

	/// <summary>
	/// Smoke-effect callback for sell and destroy: it destroys the held object and refreshes the
	/// tile info with the current owner, which is null after a land sale.
	/// </summary>
	private void afterSellEffect()
	{
		NGUITools.Destroy( m_buildingWillDestroy);
		m_buildingWillDestroy = null;

		globalObject.Instance.mainGameLogic.updateTileBuildingInfo( m_streetIdx, m_order, null, owner);
	}
	
	/// <summary>
	/// Removes the building without payment; the land stays owned. The combo removal pass is
	/// skipped for NPC owners, and the object is destroyed later in afterSellEffect as with a sale.
	/// </summary>
	public void destroyBuilding()
	{
		if( buildingCtrlOnBlk)
		{
			m_sellLand = false;

			owner.removeOwnBuilding( buildingCtrlOnBlk);
			if( owner.roleType != ROLE_TYPE.NPC)
			{
				updateBuildingCombo( owner, buildingCtrlOnBlk, true);
			}
			gameScnLogic.setGameSaveData("building", m_index.ToString(), null);
			buildingCtrlOnBlk.transform.localScale = Vector3.zero;
			buildingCtrlOnBlk.playSmokeEffect( afterSellEffect);
			setTileSaveData( "isAnyBuildingOn", "0");
			gameScnLogic.setGameSaveData("building", m_index.ToString(), null);
			
			m_buildingWillDestroy = m_curBuildingOn;
			m_curBuildingOn = null;
			
			foreach( KeyValuePair<int,trickCardInfo> it in buildingCtrlOnBlk.trickEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<trickCardInfo>( owner, ICON_TYPE.TRICK, it.Value);
			}
			foreach( KeyValuePair<int,destinyInfo> it in buildingCtrlOnBlk.destinyEffects)
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon<destinyInfo>( owner, ICON_TYPE.DESTINY, it.Value);
			}
			
			// 要加回去自己的buildingeffect
			owner.reAddAllBuildingBufIcon();
		}
	}

	/// <summary>
	/// Callback after the upgrade smoke: it advances to the next role with no extra delay.
	/// </summary>
	private void afterUpgradeEffect()
	{
		globalObject.Instance.mainGameLogic.delaySetGameStep( gameScnLogic.GAME_STEP.NEXT_ROLE, 0f);
	}

	private void afterDegradeEffect()
	{
	
	}
	
	/// <summary>
	/// Spends the building's first spend value (doubled when the owner has the doubling trick) from
	/// the current acting role and rolls one of four outcomes by building type. Catering and
	/// logistics pick 1, 2 or 4 evenly; service picks 3 or 4; produce picks 2 or 3, with building
	/// 4009 always getting 3. Any other type rolls nothing, shows no tip and still advances to the
	/// next role after 3.2 s.
	/// </summary>
	public void runInvest()
	{
		if( buildingCtrlOnBlk)
		{
			int investCost = buildingCtrlOnBlk.info.spend[0];
			if( owner.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
			{
				investCost *= 2;
			}
			
			globalObject.Instance.mainGameLogic.roleCashAdd( roleBase.curActRole, -investCost);
			
			int investOption = 0;
			int rndTmp;
			switch( buildingCtrlOnBlk.info.type)
			{
			case BUILDING_TYPE.CATERING:
				// Random.Range with int bounds excludes the maximum, so (0, 3) yields 0, 1 or 2.
				rndTmp = Random.Range(0, 3);
				if( rndTmp == 0)
				{
					investOption = 1;
				}
				else if( rndTmp == 1)
				{
					investOption = 2;
				}
				else if( rndTmp == 2)
				{
					investOption = 4;
				}
				break;
			case BUILDING_TYPE.SERVICE:
				rndTmp = Random.Range(0, 2);
				if( rndTmp == 0)
				{
					investOption = 3;
				}
				else if( rndTmp == 1)
				{
					investOption = 4;
				}
				break;
			case BUILDING_TYPE.LOGISTICS:
				rndTmp = Random.Range(0, 3);
				if( rndTmp == 0)
				{
					investOption = 1;
				}
				else if( rndTmp == 1)
				{
					investOption = 2;
				}
				else if( rndTmp == 2)
				{
					investOption = 4;
				}
				break;
			case BUILDING_TYPE.PRODUCE:
				rndTmp =  Random.Range(0, 2);
				if( buildingCtrlOnBlk.info.number == 4009)
				{
					rndTmp = 1;
				}
				
				if( rndTmp == 0)
				{
					investOption = 2;
				}
				else if( rndTmp == 1)
				{
					investOption = 3;
				}
				break;
			}

			ArrayList tips = new ArrayList();
			switch( investOption)
			{
			// Outcome 1 reruns the popularity rules of onPopularValueUpdate for this tile; outcome
			// 2 adds 1 to 3 to the investment profit buffer.
			case 1:
				onPopularValueUpdate();
				tips.Add( investCost.ToString());
				tips.Add( buildingCtrlOnBlk.nameShowOut);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "花費{0}投資成果：{1}周圍的人氣值產生了變化", tips, 1.7f);
				break;
			case 2:
				rndTmp = Random.Range( 1, 4);
				buildingCtrlOnBlk.investProfitBuf += rndTmp;
				tips.Add( investCost.ToString());
				tips.Add( buildingCtrlOnBlk.nameShowOut);
				tips.Add( rndTmp.ToString() + "%");
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "花費{0}投資成果：{1}的收益率增加了{2}", tips, 1.7f);
				break;
			case 3:
				// Outcome 3 grants 2 to 10 skill points, tripled to 6 to 30 for buildings 4008 and
				// 4009; outcome 4 adds 10 to spendReduce and shows the building's resulting spend.
				rndTmp = Random.Range( 2, 11);
				if( buildingCtrlOnBlk.info.number == 4008 || buildingCtrlOnBlk.info.number == 4009)
				{
					rndTmp *= 3;
				}

				globalObject.Instance.mainGameLogic.roleSkillAdd( roleBase.curActRole, rndTmp);
				tips.Add( investCost.ToString());
				tips.Add( buildingCtrlOnBlk.nameShowOut);
				tips.Add( rndTmp.ToString());
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "花費{0}投資成果：藉由{1}研發新技術，獲得了技術點{2}點", tips, 1.7f);
				break;
			case 4:
				buildingCtrlOnBlk.spendReduce += 10;
				tips.Add( investCost.ToString());
				tips.Add( buildingCtrlOnBlk.nameShowOut);
				tips.Add( buildingCtrlOnBlk.spend.ToString());
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "花費{0}投資成果：降低了{1}的成本，使得月負擔達到{2}", tips, 1.7f);
				break;
			}
			
			globalObject.Instance.playSnd(GAME_SOUND.GET_ITEM);
			buildingCtrlOnBlk.playRingEffect();
			if( roleBase.curActRole.checkIsSpecialSkillFlag(6) || roleBase.curActRole.checkIsSpecialSkillFlag(1004))
			{
				roleBase.curActRole.isSpecialSkillOn = true;
				roleBase.curActRole.isSpecialSkillFlag = false;
			}
			
		globalObject.Instance.mainGameLogic.delaySetGameStep( gameScnLogic.GAME_STEP.NEXT_ROLE, 3.2f);
		}
	}
	
	/// <summary>
	/// Raises the building one level, up to level 2. Each upgrade costs the first-level cost
	/// whatever the level: free when isFree, free and consuming trick 5003, or doubled by the
	/// doubling trick, so 200 becomes 400. The owner pays and the tip names the current acting
	/// role, showing curLevel + 1 after the increment, so reaching level 1 shows 2.
	/// </summary>
	public void upgradeBuilding( bool isFree = false)
	{
		if( buildingCtrlOnBlk && buildingCtrlOnBlk.curLevel < 2)
		{
			globalObject.Instance.playSnd( 44);
			++buildingCtrlOnBlk.curLevel;

			int costUpgrade = buildingCtrlOnBlk.info.cost[0];

			if( isFree)
			{
				costUpgrade = 0;
			}
			else if( owner.trickEffects.ContainsKey(5003))
			{
				costUpgrade = 0;
				globalObject.Instance.mainGameLogic.removeBuffIcon( owner, ICON_TYPE.TRICK, 5003);
				owner.trickEffects.Remove(5003);
			}
			else if( owner.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
			{
				costUpgrade *= 2;
			}
			
			globalObject.Instance.mainGameLogic.roleCashAdd( owner, -costUpgrade);
			
			if( !isFree)
			{
				ArrayList tips = new ArrayList();
				tips.Add( roleBase.curActRole.nickname);
				tips.Add( costUpgrade.ToString());
				tips.Add( buildingCtrlOnBlk.nameShowOut);
				tips.Add( "第" + (buildingCtrlOnBlk.curLevel + 1).ToString() + "級");
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "《{0}》花費了{1}將【{2}】擴建至{3}", tips, 1.7f);
			}
			
			if( roleBase.curActRole.checkIsSpecialSkillFlag(6) || roleBase.curActRole.checkIsSpecialSkillFlag(1004))
			{
				roleBase.curActRole.isSpecialSkillOn = true;
				roleBase.curActRole.isSpecialSkillFlag = false;
			}
			
			buildingCtrlOnBlk.playSmokeEffect( afterUpgradeEffect);
		}
	}
	
	/// <summary>
	/// Lowers the building one level, never below 0; no cash changes.
	/// </summary>
	public void degradeBuilding()
	{
		if( buildingCtrlOnBlk && buildingCtrlOnBlk.curLevel > 0)
		{
			--buildingCtrlOnBlk.curLevel;
			
			buildingCtrlOnBlk.playSmokeEffect( afterDegradeEffect);
		}
	}

	/// <summary>
	/// Applies the combo consequences of adding or removing curBdCtrl for role. Special buildings,
	/// either the one passed or the one on the tile, take part in no combos. Street counts are
	/// updated first because the predominance check reads the per-street type counts they maintain.
	/// The "be predominant" and "be supported" checks run only on additions, and affiliates are
	/// skipped when isTwoTypeTheSame is set.
	/// </summary>
	public void updateBuildingCombo( roleBase role, buildingCtrl curBdCtrl, bool isRemove = false, bool isTwoTypeTheSame = false)
	{
		if( curBdCtrl != null && curBdCtrl.info.type == BUILDING_TYPE.SPEC)
		{
			return;
		}

		if( buildingCtrlOnBlk != null && buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
		{
			return;
		}


		onStreetTileBlockUpdate( role, curBdCtrl, isRemove);
		checkBuildingMonopoly( role, curBdCtrl, isRemove);
		checkBuildingPredominant( role, curBdCtrl, isRemove);
		if( !isRemove)
		{
			checkBuildingBePredominant( role, curBdCtrl);
			checkBuildingBeSupport( role, curBdCtrl);
		}
		role.checkBuildingChains( curBdCtrl, isRemove);

		if( !isTwoTypeTheSame)
		{
			role.checkBuildingAffiliates( curBdCtrl, atStreet, isRemove);
		}
		
		checkBuildingContend( curBdCtrl, isRemove);
	}

	/// <summary>
	/// Scales the popularity of each normal neighbour on one side by mutiple, truncating toward
	/// zero: popularity 120 with 1.5 gains 60.
	/// </summary>
	public void otherBlockPopupValueChange( bool bPrevBlock, float mutiple)
	{
		if( bPrevBlock)
		{
			foreach( tileBlock itBlk in m_prevBlockArr)
			{
				if( itBlk.blockType == BLOCK_TYPE.BT_NORMAL)
				{
					int chgValue = (int)((itBlk.popular) * (mutiple - 1f));
					itBlk.addPopular( chgValue);
				}
			}
		}
		else
		{
			foreach( tileBlock itBlk in m_nextBlksArr)
			{
				if( itBlk.blockType == BLOCK_TYPE.BT_NORMAL)
				{
					int chgValue = (int)((itBlk.popular) * (mutiple - 1f));
					itBlk.addPopular( chgValue);
				}
			}
		}
	}

	/// <summary>
	/// Adds a fixed change to each normal neighbour on one side.
	/// </summary>
	public void otherBlockPopupValueChange( bool bPrevBlock, int chgValue)
	{
		if( bPrevBlock)
		{
			foreach( tileBlock itBlk in m_prevBlockArr)
			{
				if( itBlk.blockType == BLOCK_TYPE.BT_NORMAL)
				{
					itBlk.addPopular( chgValue);
				}
			}
		}
		else
		{
			foreach( tileBlock itBlk in m_nextBlksArr)
			{
				if( itBlk.blockType == BLOCK_TYPE.BT_NORMAL)
				{
					itBlk.addPopular( chgValue);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies this tile's popularity rule. An empty plot loses 1, or 2 when owned. Buildings
	/// change their own tile and, for some types, neighbours. Logistics and the listed special
	/// buildings also call the neighbours' own neighbour update, which reaches two tiles away in
	/// each direction. A tile changed more than once restarts its popup with the latest value,
	/// while popular keeps the sum.
	/// </summary>
	public void onPopularValueUpdate()
	{
		if( blockType == BLOCK_TYPE.BT_NORMAL)
		{
			if( buildingCtrlOnBlk == null)
			{
				if( owner == null)
				{
					addPopular( -1);
				}
				else
				{
					addPopular( -2);
				}
			}
			else
			{
				switch( buildingCtrlOnBlk.info.type)
				{
				case BUILDING_TYPE.CATERING:
					addPopular( 3);
					otherBlockPopupValueChange( true, 1);
					otherBlockPopupValueChange( false, 1);
					break;
				case BUILDING_TYPE.SERVICE:
					addPopular( 2);
					break;
				case BUILDING_TYPE.LOGISTICS:
					addPopular( 1);
					otherBlockPopupValueChange( true, 1);
					otherBlockPopupValueChange( false, 1);

					foreach( tileBlock itBlk in m_prevBlockArr)
					{
						itBlk.otherBlockPopupValueChange( true, 1);
					}
					foreach( tileBlock itBlk in m_nextBlksArr)
					{
						itBlk.otherBlockPopupValueChange( false, 1);
					}
					break;
				case BUILDING_TYPE.PRODUCE:
					addPopular( -3);
					otherBlockPopupValueChange( true, -2);
					otherBlockPopupValueChange( false, -2);
					break;
				case BUILDING_TYPE.SPEC:
					switch( buildingCtrlOnBlk.info.number)
					{
					case 5001:	// 阿路的店 → 人氣+2，周圍地圖人氣+1
					case 5002:	// 凌的店 → 人氣+2，周圍地圖人氣+1
						addPopular( 2);
						otherBlockPopupValueChange( true, 1);
						otherBlockPopupValueChange( false, 1);
						
						foreach( tileBlock itBlk in m_prevBlockArr)
						{
							itBlk.otherBlockPopupValueChange( true, 1);
						}
						foreach( tileBlock itBlk in m_nextBlksArr)
						{
							itBlk.otherBlockPopupValueChange( false, 1);
						}
						break;
					case 5003:	// 緋雨慈的店 → 人氣+3，周圍地圖人氣+2
						addPopular( 3);
						otherBlockPopupValueChange( true, 2);
						otherBlockPopupValueChange( false, 2);
						
						foreach( tileBlock itBlk in m_prevBlockArr)
						{
							itBlk.otherBlockPopupValueChange( true, 2);
						}
						foreach( tileBlock itBlk in m_nextBlksArr)
						{
							itBlk.otherBlockPopupValueChange( false, 2);
						}
						break;
					case 5004:	// 野崎的店 → 人氣-3，周圍地圖人氣-2
						addPopular( -3);
						otherBlockPopupValueChange( true, -2);
						otherBlockPopupValueChange( false, -2);
						
						foreach( tileBlock itBlk in m_prevBlockArr)
						{
							itBlk.otherBlockPopupValueChange( true, -2);
						}
						foreach( tileBlock itBlk in m_nextBlksArr)
						{
							itBlk.otherBlockPopupValueChange( false, -2);
						}
						break;
					case 5005:	// 湞的店 → 人氣+4，周圍地圖人氣+3
						addPopular( 4);
						otherBlockPopupValueChange( true, 3);
						otherBlockPopupValueChange( false, 3);
						
						foreach( tileBlock itBlk in m_prevBlockArr)
						{
							itBlk.otherBlockPopupValueChange( true, 3);
						}
						foreach( tileBlock itBlk in m_nextBlksArr)
						{
							itBlk.otherBlockPopupValueChange( false, 3);
						}
						break;
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds to popularity on normal blocks only and shows a green "+n" or a red "n" popup by
	/// replaying the first popup label's tweens from the start.
	/// </summary>
	public void addPopular( int addValue)
	{
		if( m_blockType != BLOCK_TYPE.BT_NORMAL)
		{
			return;
		}

		popular += addValue;
		
		if( addValue >= 0)
		{
			m_hudTextPopular.GetComponent<UILabel>().color = Color.green;
			m_hudTextPopular.GetComponent<UILabel>().effectColor = new Color( 0, 0.3f, 0, 1);
			m_hudTextPopular.GetComponent<UILabel>().text = "+" + addValue.ToString();
		}
		else
		{
			m_hudTextPopular.GetComponent<UILabel>().color = Color.red;
			m_hudTextPopular.GetComponent<UILabel>().effectColor = new Color( 0.3f, 0, 0, 1);
			m_hudTextPopular.GetComponent<UILabel>().text = addValue.ToString();
		}
		
		NGUITools.SetActive( m_hudTextPopular, true);
		m_hudTextPopular.GetComponent<TweenScale>().Reset();
		m_hudTextPopular.GetComponent<TweenPosition>().Reset();
		m_hudTextPopular.GetComponent<TweenAlpha>().Reset();
		
		m_hudTextPopular.GetComponent<TweenScale>().Play(true);
		m_hudTextPopular.GetComponent<TweenPosition>().Play(true);
		m_hudTextPopular.GetComponent<TweenAlpha>().Play(true);
	}

	/// <summary>
	/// Same as addPopular but uses the second popup label, whose tweens begin 0.5 s later.
	/// </summary>
	public void addPopularSub( int addValue)
	{
		if( m_blockType != BLOCK_TYPE.BT_NORMAL)
		{
			return;
		}

		popular += addValue;
		
		if( addValue >= 0)
		{
			m_hudTextPopular2.GetComponent<UILabel>().color = Color.green;
			m_hudTextPopular2.GetComponent<UILabel>().effectColor = new Color( 0, 0.3f, 0, 1);
			m_hudTextPopular2.GetComponent<UILabel>().text = "+" + addValue.ToString();
		}
		else
		{
			m_hudTextPopular2.GetComponent<UILabel>().color = Color.red;
			m_hudTextPopular2.GetComponent<UILabel>().effectColor = new Color( 0.3f, 0, 0, 1);
			m_hudTextPopular2.GetComponent<UILabel>().text = addValue.ToString();
		}

		NGUITools.SetActive( m_hudTextPopular2, true);
		m_hudTextPopular2.GetComponent<TweenScale>().Reset();
		m_hudTextPopular2.GetComponent<TweenPosition>().Reset();
		m_hudTextPopular2.GetComponent<TweenAlpha>().Reset();
		
		m_hudTextPopular2.GetComponent<TweenScale>().Play(true);
		m_hudTextPopular2.GetComponent<TweenPosition>().Play(true);
		m_hudTextPopular2.GetComponent<TweenAlpha>().Play(true);
	}

	/// <summary>
	/// Picks the popularity label colour by band with strict bounds: 100 falls in the over-90 band
	/// and 130 in the over-110 band.
	/// </summary>
	public static Color32 getPopularTextColor( int popularValue)
	{
		if( popularValue > 130)
		{
			return new Color32( 255, 160, 120, 208);
		}
		else if( popularValue > 110)
		{
			return new Color32( 255, 220, 180, 208);
		}
		else if( popularValue > 90)
		{
			return new Color32( 180, 255, 180, 208);
		}
		else if( popularValue > 70)
		{
			return new Color32( 180, 255, 255, 208);
		}
		else
		{
			return new Color32( 120, 160, 255, 208);
		}
	}

	/// <summary>
	/// Places a card object on the tile; its serial is set by the caller, and onCardInfoSetted must
	/// follow to record it in the save data.
	/// </summary>
	public void addCard( GameObject cardTemp, CARD_TYPE cardType)
	{
		m_cardOn = NGUITools.AddChild( gameObject, cardTemp);
		NGUITools.SetActive( m_cardOn, true);
		m_cardOn.GetComponent<card>().st = CARD_ST.IN_MAP;
		m_cardOn.GetComponent<card>().type = cardType;
	}

	public void onCardInfoSetted()
	{
		setTileSaveData( "cardSernumOn", m_cardOn.GetComponent<card>().sno.ToString());
	}

	/// <summary>
	/// Saves -1 for the card serial, which setTileLastStateInGame reads as no card.
	/// </summary>
	public void removeCard()
	{
		if( m_cardOn)
		{
			setTileSaveData( "cardSernumOn", "-1");
			NGUITools.Destroy( m_cardOn);
			m_cardOn = null;
		}
	}



	
	
	/// <summary>
	/// True only when every tile of the street is owned by role and carries a non-special building;
	/// an empty street returns true.
	/// </summary>
	public static bool isOwnAllStreetBuilding( List<tileBlock> streetArr, roleBase role)
	{
		foreach( tileBlock it in streetArr)
		{
			if( it.owner != role || it.buildingCtrlOnBlk == null)
			{
				return false;
			}
			
			if( it.buildingCtrlOnBlk != null && it.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Keeps three counters for the street: all owners' buildings per modal, the role's buildings
	/// per modal, and the role's count of distinct modals per type. The type counter moves only
	/// when a modal first appears for the role on the street or its count falls to zero, so two
	/// modal A plus one modal B of catering give catering 2. The removal branch assumes the
	/// dictionaries were created by an earlier addition.
	/// </summary>
	public void onStreetTileBlockUpdate( roleBase curRole, buildingCtrl bdCtrlUpdated, bool isRemove) 
	{
		if( !isRemove)
		{
			if( eachBuildingCntsInStreet[atStreet] == null)
			{
				eachBuildingCntsInStreet[atStreet] = new Dictionary<string, int>();
			}

			if( !eachBuildingCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.modal))
			{
				eachBuildingCntsInStreet[atStreet].Add( bdCtrlUpdated.info.modal, 1);
			}
			else
			{
				eachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal]++;
			}

			// 玩家個別的
			if( curRole.roleOwnEachBuildingCntsInStreet[atStreet] == null)
			{
				curRole.roleOwnEachBuildingCntsInStreet[atStreet] = new Dictionary<string, int>();
			}
			
			if( !curRole.roleOwnEachBuildingCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.modal))
			{
				curRole.roleOwnEachBuildingCntsInStreet[atStreet].Add( bdCtrlUpdated.info.modal, 1);
				
				// 只有在此街道的新類型 才繼續添加街上類型
				if( curRole.eachBuildingTypeCntsInStreet[atStreet] == null)
				{
					curRole.eachBuildingTypeCntsInStreet[atStreet] = new Dictionary<BUILDING_TYPE, int>();
				}
				
				if( !curRole.eachBuildingTypeCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.type))
				{
					curRole.eachBuildingTypeCntsInStreet[atStreet].Add( bdCtrlUpdated.info.type, 1);
				}
				else
				{
					curRole.eachBuildingTypeCntsInStreet[atStreet][bdCtrlUpdated.info.type]++;
				}
			}
			else
			{
				curRole.roleOwnEachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal]++;
			}
			// 玩家個別的
		}
		else
		{
			if( eachBuildingCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.modal))
			{
				eachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal]--;

				if( eachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal] == 0)
				{
					eachBuildingCntsInStreet[atStreet].Remove( bdCtrlUpdated.info.modal);
				}
			}

			// 玩家個別的
			if( curRole.roleOwnEachBuildingCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.modal))
			{
				curRole.roleOwnEachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal]--;
				
				if( curRole.roleOwnEachBuildingCntsInStreet[atStreet][bdCtrlUpdated.info.modal] == 0)
				{
					curRole.roleOwnEachBuildingCntsInStreet[atStreet].Remove( bdCtrlUpdated.info.modal);
					
					if( curRole.eachBuildingTypeCntsInStreet[atStreet].ContainsKey( bdCtrlUpdated.info.type))
					{
						curRole.eachBuildingTypeCntsInStreet[atStreet][bdCtrlUpdated.info.type]--;
						
						if( curRole.eachBuildingTypeCntsInStreet[atStreet][bdCtrlUpdated.info.type] == 0)
						{
							curRole.eachBuildingTypeCntsInStreet[atStreet].Remove( bdCtrlUpdated.info.type);
						}
					}
				}
			}
			// 玩家個別的
		}
	}
	
	/// <summary>
	/// Manages the city-wide monopoly for the building's type. On addition, the role's type count
	/// reaching exactly 8 sets the monopoly, flags all its buildings of that type and flags other
	/// owners' buildings of the downstream type as opposed; a building added to an existing
	/// monopoly is only flagged and picked up. Every other non-NPC role's monopoly on the upstream
	/// type is then re-applied and marks the new building as opposed. On removal, a count below 8
	/// ends the monopoly and clears both flag sets.
	/// </summary>
	public void checkBuildingMonopoly( roleBase curRole, buildingCtrl bdCtrlUpdated, bool isRemove)
	{
		List<buildingCtrl> chkBuildingArr;
		bool isMonopoly = false;
		if( !isRemove)
		{
			chkBuildingArr = new List<buildingCtrl>();
			if( !curRole.getMonopoly( bdCtrlUpdated.info.type))
			{
				if( curRole.eachBuildingTypeCnts[bdCtrlUpdated.info.type] == 8)
				{
					curRole.setMonopoly( bdCtrlUpdated.info.type, true);
					isMonopoly = true;
					
					foreach( buildingCtrl it in curRole.ownBuildingsArr)
					{
						if( it.info.type == bdCtrlUpdated.info.type)
						{
							it.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, true);
							chkBuildingArr.Add(it);
						}
					}
				}
			}
			else
			{
				debugWG.outPut("建物:" + bdCtrlUpdated.gameObject.name + "加入壟斷");
				
				bdCtrlUpdated.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, true);
				chkBuildingArr.Add(bdCtrlUpdated);
				globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, chkBuildingArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
			}
			
			// 壟斷效果
			if( isMonopoly == true)
			{
				// debug
				string buildingStr = "建物:";
				foreach( buildingCtrl it in chkBuildingArr)
				{
					buildingStr += it.gameObject.name + ",";
				}
				buildingStr += "達成壟斷";
				debugWG.outPut( buildingStr);
				// debug
				
				if( curRole == globalObject.Instance.leadingRole)
				{
					// The leading role's monopoly completes a per-type condition item; special and
					// other types complete none.
					switch( bdCtrlUpdated.info.type)
					{
					case BUILDING_TYPE.CATERING:
						clItems.infos[13].onConditionFinish();
						break;
					case BUILDING_TYPE.SERVICE:
						clItems.infos[14].onConditionFinish();
						break;
					case BUILDING_TYPE.LOGISTICS:
						clItems.infos[15].onConditionFinish();
						break;
					case BUILDING_TYPE.PRODUCE:
						clItems.infos[16].onConditionFinish();
						break;
					}
				}
				
				ArrayList tips = new ArrayList();
				tips.Add( buildingInfo.typeName[(int)bdCtrlUpdated.info.type]);
				tips.Add( buildingInfo.typeName[(int)buildings.getDownstreamType(bdCtrlUpdated.info.type)]);
				globalObject.Instance.mainGameLogic.situationTip.setTipText( "整個城市湊足了8間{0}，造成壟斷。\n我方的{1}收益都增加3%，對方的{1}收益都減少3%", tips);

				globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, chkBuildingArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
				
				chkBuildingArr = new List<buildingCtrl>();
				// Opposed buildings are those of every owner other than curRole, including the
				// system role, whose type is downstream of the monopolised type.
				foreach( Transform it in allTileList)
				{
					tileBlock tb = it.GetComponent<tileBlock>();
					
					if( tb.owner != null && tb.buildingCtrlOnBlk != null && tb.owner != curRole &&
					   buildings.getDownstreamType(bdCtrlUpdated.info.type) == tb.buildingCtrlOnBlk.info.type)
					{
						tb.buildingCtrlOnBlk.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP, true);
						chkBuildingArr.Add(tb.buildingCtrlOnBlk);
					}
				}
				
				if( chkBuildingArr.Count > 0)
				{
					// debug
					buildingStr = "建物:";
					foreach( buildingCtrl it in chkBuildingArr)
					{
						buildingStr += it.gameObject.name + ",";
					}
					buildingStr += "被壟斷影響";
					debugWG.outPut( buildingStr);
					// debug
					
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, chkBuildingArr, 0);
				}
			}
			
			// 壟斷相剋
			List<roleBase> rolesTmp = globalObject.Instance.mainGameLogic.allRolesArr;
			foreach( roleBase it in rolesTmp)
			{
				if( it == curRole)
				{
					continue;
				}
				
				if( it.roleType == ROLE_TYPE.NPC)
				{
					continue;
				}
				
				// 下游壟斷
				if( it.getMonopoly(buildings.getUpstreamType(bdCtrlUpdated.info.type)))
				{
					chkBuildingArr = new List<buildingCtrl>();
					
					foreach( buildingCtrl bdPBC in it.ownBuildingsArr)
					{
						if( bdPBC.info.type == buildings.getUpstreamType(bdCtrlUpdated.info.type))
						{
							bdPBC.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY, true);
							chkBuildingArr.Add(bdPBC);
						}
					}
					if( chkBuildingArr.Count > 0)
					{
						globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP, chkBuildingArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
						
						chkBuildingArr = new List<buildingCtrl>();
						bdCtrlUpdated.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP, true);
						chkBuildingArr.Add(bdCtrlUpdated);
						globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP, chkBuildingArr, 0);

						// debug
						debugWG.outPut("建物:" + bdCtrlUpdated.gameObject.name + "被壟斷影響");
						// debug
					}
				}
			}
		}
		else
		{
			BUILDING_TYPE bdType = bdCtrlUpdated.info.type;
			if( curRole.getMonopoly(bdType) && curRole.eachBuildingTypeCnts[bdType] < 8)
			{
				ArrayList tips = new ArrayList();
				tips.Add( curRole.nickname);
				tips.Add( buildingInfo.typeName[(int)bdType]);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "{0}的{1}壟斷效果已被破壞", tips, 1.4f);
				
				curRole.setMonopoly( bdType, false);
				
				foreach( buildingCtrl bc in curRole.ownBuildingsArr)
				{
					if( bc.info.type == bdType && bc.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MONOPOLY))
					{
						bc.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_MONOPOLY);
					}
				}
				
				foreach( Transform it in allTileList)
				{
					tileBlock tb = it.GetComponent<tileBlock>();
					
					if( tb.owner != null && tb.buildingCtrlOnBlk != null && tb.owner != curRole && 
					   tb.buildingCtrlOnBlk.info.type == buildings.getDownstreamType(bdType))
					{
						tb.buildingCtrlOnBlk.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Manages resource predominance for the building's type on this street. It forms when the
	/// role's distinct-modal count for the type exceeds 2, that is three different modals. All the
	/// role's buildings of that type on the street are flagged, the other role's downstream-type
	/// buildings on the street are marked opposed, and downstream support is tried. A building
	/// added while the flag already holds is only flagged. Removal ends it once the count drops
	/// below 3.
	/// </summary>
	public void checkBuildingPredominant( roleBase curRole, buildingCtrl bdCtrlUpdated, bool isRemove)
	{
		List<buildingCtrl> bdCtrlArr;
		int streetIdx = atStreet;
		List<tileBlock> streetTileArr = streetsContainer[streetIdx];
		List<buildingCtrl> sameTypeTileArr = null;
		
		if( !isRemove)
		{
			bdCtrlArr = new List<buildingCtrl>();
			if( !curRole.isComboFlagOfBuildingTypeInStreet( streetIdx, bdCtrlUpdated.info.type, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT))
			{
				// 此步驟為尋找已知類型的同型建物
				if( curRole.eachBuildingTypeCntsInStreet[streetIdx] != null)
				{
					foreach( KeyValuePair<BUILDING_TYPE,int> it in curRole.eachBuildingTypeCntsInStreet[streetIdx])
					{
						if( it.Key == bdCtrlUpdated.info.type && it.Value > 2)
						{
							curRole.addComboFlagOfBuildingTypeInStreet( streetIdx, bdCtrlUpdated.info.type, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT);
							sameTypeTileArr = new List<buildingCtrl>();
							foreach( buildingCtrl itbd in curRole.ownBuildingsArr)
							{
								if( itbd.blockOn.atStreet == streetIdx && it.Key == itbd.info.type)
								{
									itbd.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, true);
									bdCtrlArr.Add(itbd);
									sameTypeTileArr.Add(itbd);
								}
							}
						}
					}
				}
			}
			else
			{
				// debug
				debugWG.outPut("建物:" + bdCtrlUpdated.gameObject.name + "加入資源獨佔");
				// debug
				
				bdCtrlUpdated.addProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT);
			}
			
			// 資源獨占效果
			if( sameTypeTileArr != null)
			{
				// debug
				string buildingStr = "建物:";
				foreach( buildingCtrl it in bdCtrlArr)
				{
					buildingStr += it.gameObject.name + ",";
				}
				buildingStr += "產生資源獨佔";
				debugWG.outPut( buildingStr);
				// debug
				
				// 詳細文字顯示完成的資源獨佔條件
				int condCnt = 0;
				// Counts the predominance flags the role holds over all streets for the types from
				// catering to produce, relying on those enum values being contiguous; the leading
				// role's total of 1 to 5 completes the matching condition item.
				for( BUILDING_TYPE i = BUILDING_TYPE.CATERING; i <= BUILDING_TYPE.PRODUCE; ++i)
				{
					foreach( Dictionary<BUILDING_TYPE,PROFIT_COMBO_FLAG> it in curRole.comboFlagBdTypeInEachStreet)
					{
						if( it.ContainsKey(i) && (it[i] & PROFIT_COMBO_FLAG.FLAG_PREDOMINANT) != 0)
						{
							++condCnt;
						}
					}
				}
				
				if( curRole == globalObject.Instance.leadingRole)
				{
					if( condCnt == 1)
					{
						clItems.infos[5].onConditionFinish();
					}
					else if( condCnt == 2)
					{
						clItems.infos[6].onConditionFinish();
					}
					else if( condCnt == 3)
					{
						clItems.infos[7].onConditionFinish();
					}
					else if( condCnt == 4)
					{
						clItems.infos[8].onConditionFinish();
					}
					else if( condCnt == 5)
					{
						clItems.infos[9].onConditionFinish();
					}
				}

				ArrayList tips = new ArrayList();
				if( !curRole.hasUpstreamSupport( buildings.getDownstreamType(bdCtrlUpdated.info.type)))
				{
					tips.Add( buildingInfo.typeName[(int)bdCtrlUpdated.info.type]);
					tips.Add( buildingInfo.typeName[(int)buildings.getDownstreamType(bdCtrlUpdated.info.type)]);
					globalObject.Instance.mainGameLogic.situationTip.setTipText( "這條街湊足了三間不同的{0}，獨佔了資源，對手在這條街的{1}收益率\n都變成一半，同時提攜整個城市裡的手下的{1}，使其月負擔都變成半額", tips);
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
				}
				else
				{
					tips.Add( buildingInfo.typeName[(int)bdCtrlUpdated.info.type]);
					tips.Add( buildingInfo.typeName[(int)buildings.getDownstreamType(bdCtrlUpdated.info.type)]);
					globalObject.Instance.mainGameLogic.situationTip.setTipText( "這條街湊足了三間不同的{0}，獨佔了資源，對手在這條街的{1}收益率\n都變成一半", tips);
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
				}
				
				bdCtrlArr = new List<buildingCtrl>();
				if( curRole.otherRole != null)
				{
					foreach( buildingCtrl it in curRole.otherRole.ownBuildingsArr)
					{
						if( it.blockOn.atStreet == streetIdx && 
						   buildings.getDownstreamType(bdCtrlUpdated.info.type) == it.info.type)
						{
							it.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP, true);
							bdCtrlArr.Add(it);
						}
					}
				}
				if( bdCtrlArr.Count > 0)
				{
					// debug
					buildingStr = "建物:";
					foreach( buildingCtrl it in bdCtrlArr)
					{
						buildingStr += it.gameObject.name + ",";
					}
					buildingStr += "被資源獨佔影響";
					debugWG.outPut( buildingStr);
					// debug
					
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, bdCtrlArr, 0);
				}
				
				if( !curRole.hasUpstreamSupport( buildings.getDownstreamType(bdCtrlUpdated.info.type)))
				{
					checkBuildingSupportDownstream( curRole, bdCtrlUpdated.info.type, sameTypeTileArr);
				}
			}
		}
		else
		{
			// The flag must be set for the type on this street before the type count is read, so
			// the counter key is present there.
			BUILDING_TYPE bdType = bdCtrlUpdated.info.type;
			if( curRole.isComboFlagOfBuildingTypeInStreet( streetIdx, bdType, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT) && 
			   curRole.eachBuildingTypeCntsInStreet[streetIdx][bdType] < 3)
			{
				// sysTip建物資源獨佔已解除
				ArrayList tips = new ArrayList();
				tips.Add( curRole.nickname);
				tips.Add( buildingInfo.typeName[(int)bdType]);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "{0}在這條街的{1}資源獨佔效果已被破壞", tips, 1.4f);
				
				// Removal clears the predominance flag from every building the role owns on this
				// street that carries it, whatever its type.
				foreach( buildingCtrl it in curRole.ownBuildingsArr)
				{
					if( it.blockOn.atStreet == streetIdx && it.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_PREDOMINANT))
					{
						it.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT);
					}
				}

				curRole.removeComboFlagOfBuildingTypeInStreet( streetIdx, bdType, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT);
				
				foreach( tileBlock it in streetTileArr)
				{
					if ( it.owner != null && it.buildingCtrlOnBlk != null && it.owner != curRole &&
					    it.buildingCtrlOnBlk.info.type == buildings.getDownstreamType(bdType))
					{
						it.buildingCtrlOnBlk.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP);
					}
				}
				
				checkRemoveBuildingSupportDownstream( curRole, bdCtrlUpdated);
			}
		}
	}
	
	/// <summary>
	/// Applies other roles' predominance to a newly added building: any non-NPC role holding
	/// predominance on this street over the upstream type has its upstream buildings on the street
	/// picked up again, and the new building is marked opposed.
	/// </summary>
	public void checkBuildingBePredominant( roleBase curRole, buildingCtrl bdCtrlUpdated)
	{
		List<buildingCtrl> bdCtrlArr;
		int streetIdx = atStreet;
		List<tileBlock> streetTileArr = streetsContainer[streetIdx];
		List<roleBase> rolesTmp = globalObject.Instance.mainGameLogic.allRolesArr;
		foreach( roleBase it in rolesTmp)
		{
			if( it == curRole)
			{
				continue;
			}
			
			if( it.roleType == ROLE_TYPE.NPC)
			{
				continue;
			}

			if( it.eachBuildingTypeCntsInStreet[streetIdx] == null)
			{
				continue;
			}
			// 如果有我上游的資源獨佔掌控權
			if( it.isComboFlagOfBuildingTypeInStreet( streetIdx, buildings.getUpstreamType(bdCtrlUpdated.info.type), PROFIT_COMBO_FLAG.FLAG_PREDOMINANT))
			{
				bdCtrlArr = new List<buildingCtrl>();
				foreach( KeyValuePair<BUILDING_TYPE,int> itBdType in it.eachBuildingTypeCntsInStreet[streetIdx])
				{
					foreach( tileBlock itTile in streetTileArr)
					{
						if( itTile.owner != null && itTile.buildingCtrlOnBlk != null && itTile.owner == it && 
						   itTile.buildingCtrlOnBlk.info.type == buildings.getUpstreamType( bdCtrlUpdated.info.type))
						{
							itTile.buildingCtrlOnBlk.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, true);
							bdCtrlArr.Add( itTile.buildingCtrlOnBlk);
						}
					}
				}
				
				if( bdCtrlArr.Count > 0)
				{
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
					
					bdCtrlArr = new List<buildingCtrl>();
					bdCtrlUpdated.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP, true);
					bdCtrlArr.Add(bdCtrlUpdated);
					globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP, bdCtrlArr, 0);
					
					// debug
					debugWG.outPut("建物:" + bdCtrlUpdated.gameObject.name + "被資源獨佔影響");
					// debug
				}
			}
		}
	}
	
	/// <summary>
	/// Flags every building the role owns of the downstream type as supported and the predominant
	/// buildings passed in as support makers. When the role owns no downstream buildings nothing is
	/// flagged and support stays unset; checkBuildingBeSupport covers those built later.
	/// </summary>
	public void checkBuildingSupportDownstream( roleBase curRole, BUILDING_TYPE chkType, List<buildingCtrl> chkBuildingsList)
	{
		List<buildingCtrl> bdCtrlArr = new List<buildingCtrl>();
		foreach( buildingCtrl it in curRole.ownBuildingsArr)
		{
			if( buildings.getDownstreamType(chkType) == it.info.type)
			{
				it.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT, true);
				bdCtrlArr.Add(it);
			}
		}
		
		if( bdCtrlArr.Count > 0)
		{
			foreach( buildingCtrl it in chkBuildingsList)
			{
				it.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT_MAKE, true);
				bdCtrlArr.Add(it);
			}
			
			// debug
			string buildingStr = "建物:";
			foreach( buildingCtrl it in bdCtrlArr)
			{
				buildingStr += it.gameObject.name + ",";
			}
			buildingStr += "受到提攜影響";
			debugWG.outPut( buildingStr);
			// debug
			
			ArrayList tips = new ArrayList();
			tips.Add( buildingInfo.typeName[(int)chkType]);
			tips.Add( buildingInfo.typeName[(int)buildings.getDownstreamType(chkType)]);
			globalObject.Instance.mainGameLogic.situationTip.setTipText( "因為{0}的提攜效果，整個城市裡的手下的{1}月負擔都變成半額", tips);
			
			globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
			curRole.setSupport( buildings.getDownstreamType(chkType), true);
		}
	}

	/// <summary>
	/// Runs after a predominance ends; only when the role no longer holds predominance for the
	/// type, queried with street index -1, are support-maker and supported flags removed and
	/// support cleared.
	/// </summary>
	public void checkRemoveBuildingSupportDownstream( roleBase curRole, buildingCtrl bdCtrlUpdated)
	{
		if( !curRole.isComboFlagOfBuildingTypeInStreet( -1, bdCtrlUpdated.info.type, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT))
		{
			BUILDING_TYPE bdType = buildings.getDownstreamType(bdCtrlUpdated.info.type);
			bool bHasSupport = false; // 主要避免刪去並無提攜效果文字提示
			foreach( buildingCtrl it in curRole.ownBuildingsArr)
			{
				// 提攜掌控權
				if( it.info.type == bdCtrlUpdated.info.type)
				{
					it.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_SUPPORT_MAKE);
				}
				
				if( it.info.type == bdType)
				{
					it.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_SUPPORT);
					curRole.setSupport( bdType, false);
					bHasSupport = true;
				}
			}
			
			if( bHasSupport)
			{
				ArrayList tips = new ArrayList();
				tips.Add( curRole.nickname);
				tips.Add( buildingInfo.typeName[(int)bdType]);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "{0}的{1}被提攜效果已被破壞", tips, 1.4f);
			}
		}
	}
	
	
	/// <summary>
	/// Gives a newly added building support when the role holds predominance over its upstream type
	/// (queried with street -1). The role's upstream buildings become support makers, and the new
	/// building is supported only if at least one exists. The first supported building of a type
	/// stores the effect with the full tip; later ones are picked up with a short tip.
	/// </summary>
	public void checkBuildingBeSupport( roleBase curRole, buildingCtrl bdCtrlUpdated)
	{
		List<buildingCtrl> bdCtrlArr = new List<buildingCtrl>();
		int streetIdx = atStreet;
		List<tileBlock> streetTileArr = streetsContainer[streetIdx];
		if( curRole.isComboFlagOfBuildingTypeInStreet( -1, buildings.getUpstreamType(bdCtrlUpdated.info.type), PROFIT_COMBO_FLAG.FLAG_PREDOMINANT))
		{
			foreach( buildingCtrl it in curRole.ownBuildingsArr)
			{
				if( buildings.getUpstreamType(bdCtrlUpdated.info.type) == it.info.type)
				{
					it.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT_MAKE, true);
					bdCtrlArr.Add(it);
				}
			}
		}
		
		if( bdCtrlArr.Count > 0)
		{
			bdCtrlUpdated.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT, true);
			bdCtrlArr.Add( bdCtrlUpdated);
			
			if( !curRole.hasUpstreamSupport( bdCtrlUpdated.info.type))
			{
				curRole.setSupport( bdCtrlUpdated.info.type, true);
				ArrayList tips = new ArrayList();
				tips.Add( buildingInfo.typeName[(int)buildings.getUpstreamType(bdCtrlUpdated.info.type)]);
				tips.Add( buildingInfo.typeName[(int)bdCtrlUpdated.info.type]);
				globalObject.Instance.mainGameLogic.situationTip.setTipText( "因為{0}的提攜效果，整個城市裡的手下的{1}月負擔都變成半額", tips);
				
				globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
			}
			else
			{
				globalObject.Instance.mainGameLogic.situationTip.setTipText( "因為提攜效果，{0}的月負擔變成半額", bdCtrlUpdated.nameShowOut, false);
				
				globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_SUPPORT, bdCtrlArr, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
			}
		}
	}
	
	/// <summary>
	/// Recounts modals on this street from scratch over every tile's building, whoever owns it.
	/// </summary>
	public void updateEachBuildingCntsInStreet()
	{
		eachBuildingCntsInStreet[atStreet] = new Dictionary<string, int>();
		List<tileBlock> chkStreetTiles = streetsContainer[atStreet];
		foreach( tileBlock itTile in chkStreetTiles)
		{
			if( itTile.buildingCtrlOnBlk != null)
			{
				if( !eachBuildingCntsInStreet[atStreet].ContainsKey( itTile.buildingCtrlOnBlk.info.modal))
				{
					eachBuildingCntsInStreet[atStreet].Add( itTile.buildingCtrlOnBlk.info.modal, 1);
				}
				else
				{
					eachBuildingCntsInStreet[atStreet][itTile.buildingCtrlOnBlk.info.modal]++;
				}
			}
		}
	}

	/// <summary>
	/// Applies same-modal contention on this street. On addition, more than two buildings of the
	/// added modal flag all of them and set their contention count; exactly three stores the effect
	/// and shows the tip, more only picks it up. On removal, every flagged building whose modal now
	/// counts fewer than three loses the flag and resets its count to 0.
	/// </summary>
	public void checkBuildingContend( buildingCtrl bdCtrlUpdated, bool isRemove)
	{
		List<buildingCtrl> contents = new List<buildingCtrl>();
		bool doProcessing = false;
		int type = PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP;
		
		// On an add, per-street counts are rebuilt from the tiles, so the incremental counts kept
		// by onStreetTileBlockUpdate are overwritten here for this street. On a remove the
		// departing building is still on its tile, so the decremented counts are kept.
		if( !isRemove)
		{
			updateEachBuildingCntsInStreet();
		}
		int streetIdx = atStreet;
		List<tileBlock> chkStreetTiles = streetsContainer[streetIdx];
		if( eachBuildingCntsInStreet[streetIdx] != null)
		{
			if( !isRemove)
			{
				if( eachBuildingCntsInStreet[streetIdx].ContainsKey( bdCtrlUpdated.info.modal))
				{
					if( eachBuildingCntsInStreet[streetIdx][bdCtrlUpdated.info.modal] > 2)
					{
						doProcessing = true;
						if( eachBuildingCntsInStreet[streetIdx][bdCtrlUpdated.info.modal] == 3)
						{
							type = PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE;
						}
					}
				}
				
				if( doProcessing)
				{
					foreach( tileBlock itTile in chkStreetTiles)
					{
						if( itTile.buildingCtrlOnBlk == null)
						{
						}
						else if( bdCtrlUpdated.info.modal == itTile.buildingCtrlOnBlk.info.modal)
						{
							itTile.buildingCtrlOnBlk.contendCnts = eachBuildingCntsInStreet[streetIdx][itTile.buildingCtrlOnBlk.info.modal];
							itTile.buildingCtrlOnBlk.addProfitComboEffect( PROFIT_COMBO_FLAG.FLAG_CONTEND, true);
							contents.Add(itTile.buildingCtrlOnBlk);
						}
					}
				}
			}
			else
			{
				foreach( tileBlock itTile in chkStreetTiles)
				{
					if( itTile.buildingCtrlOnBlk == null)
					{
					}
					else if( eachBuildingCntsInStreet[streetIdx].ContainsKey( itTile.buildingCtrlOnBlk.info.modal))
					{
						if( eachBuildingCntsInStreet[streetIdx][itTile.buildingCtrlOnBlk.info.modal] < 3)
						{
							if( itTile.buildingCtrlOnBlk.isHaveProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_CONTEND))
							{
								itTile.buildingCtrlOnBlk.removeProfitComboFlags( PROFIT_COMBO_FLAG.FLAG_CONTEND);
								itTile.buildingCtrlOnBlk.contendCnts = 0;
							}
						}
					}
				}
			}
		}
		
		// STORE is chosen only when the count is exactly 3, so contendCnts is 3 here and the tip
		// shows 3 + 0 × 3 = 3%; removals never reach it.
		if( type == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
		{
			ArrayList tips = new ArrayList();
			tips.Add( bdCtrlUpdated.info.name);
			tips.Add( ((3 + (bdCtrlUpdated.contendCnts - 3) * 3).ToString() + "%"));
			globalObject.Instance.mainGameLogic.situationTip.setTipText( "這條街有三間以上的{0}，產生同業競爭，每間收益率都減少{1}", tips);
		}
		
		if( doProcessing)
		{
			globalObject.Instance.mainGameLogic.addComboEffect( PROFIT_COMBO_FLAG.FLAG_CONTEND, contents, type);
		}
	}

	public static tileBlock startBlock
	{
		get
		{
			return m_startBlock;
		}
	}

	public static tileBlock jailBlock
	{
		get
		{
			return m_jailBlock;
		}
	}
	
	
	public List<tileBlock> nextBlocks
	{
		get
		{
			return m_nextBlksArr;
		}
	}
	
	public List<tileBlock> preBlocks
	{
		get
		{
			return m_prevBlockArr;
		}
	}
	
	/// <summary>
	/// The setter keeps a single start block: setting true first demotes the current start block to
	/// normal, then records this tile. Setting false turns the tile into a normal block.
	/// </summary>
	public bool isStartBlock
	{
		get
		{
			return m_blockType == BLOCK_TYPE.BT_START ? true : false;
		}
		set
		{
			if( value)
			{
				if( m_startBlock != null)
				{
					m_startBlock.isStartBlock = false;
				}
				
				m_blockType = BLOCK_TYPE.BT_START;
				m_startBlock = this;
			}
			else
			{
				m_blockType = BLOCK_TYPE.BT_NORMAL;
			}
		}
	}
	
	public BLOCK_TYPE blockType
	{
		get
		{
			return m_blockType;
		}
	}
	
	/// <summary>
	/// Read from the child object each time, so it is null whenever no building is held, including
	/// between a sale and its smoke callback.
	/// </summary>
	public buildingCtrl buildingCtrlOnBlk
	{
		get
		{
			if( m_curBuildingOn != null)
			{
				return m_curBuildingOn.GetComponent<buildingCtrl>();
			}
			else
			{
				return null;
			}
		}
	}
	
	public roleBase owner
	{
		get
		{
			return m_owner;
		}
		// Assigning an owner shows the ownership sheet and frame, colours the sheet and records
		// ownerOrder in the save data; null hides both and deletes the key. The frame alpha reset
		// to 0.4 is the static shared value, so every owned tile's frame pulse restarts.
		set
		{
			m_owner = value;
			if( m_owner != null)
			{
				NGUITools.SetActive( m_sheet, true);
				NGUITools.SetActive( m_frame, true);

				// Roles with order -1 are shown yellow; for other orders only USER and ENEMY
				// change the colour.
				if( m_owner.order != -1)
				{
					if( m_owner.roleType == ROLE_TYPE.USER)
					{
						m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 0, 162, 232, 58));
					}
					else if( m_owner.roleType == ROLE_TYPE.ENEMY)
					{
						m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 237, 28, 36, 58));
					}
				}
				else
				{
					m_sheet.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color32( 255, 255, 0, 58));
				}

				m_curFrmAlpha = 0.4f;
				m_frame.transform.GetComponent<Renderer>().material.SetColor("_Color", new Color( 1.0f, 1.0f, 1.0f, m_curFrmAlpha));

				setTileSaveData( "ownerOrder", m_owner.order.ToString());
			}
			else
			{
				setTileSaveData( "ownerOrder", null);
				NGUITools.SetActive( m_sheet, false);
				NGUITools.SetActive( m_frame, false);
			}
		}
	}
	
	public int atStreet
	{
		get
		{
			return m_streetIdx; 
		}
		set
		{
			m_streetIdx = value;
		}
	}
	
	/// <summary>
	/// Assigning popularity records it in the save data, clamps it to 50–200, recomputes landCost
	/// and refreshes the label. From 100 upward the land cost is the base plus the excess, so
	/// popularity 130 gives base + 30.
	/// </summary>
	public int popular
	{
		get
		{
			return m_popular;
		}
		set
		{
			m_popular = value;

			setTileSaveData( "popularOnTile", m_popular.ToString());
			
			if( m_popular < 50)
			{
				m_popular = 50;
			}
			else if( m_popular > 200)
			{
				m_popular = 200;
			}
			
			if( m_popular >= 100)
			{
				m_landCost = buildingInfo.landPriceBase + (m_popular - 100);
			}
			else
			{
				m_landCost = buildingInfo.landPriceBase - Mathf.CeilToInt( (m_popular - 100f) / 2f);
			}

			if( m_textPopular)
			{
				m_textPopular.GetComponent<UILabel>().text = m_popular.ToString();
				m_textPopular.GetComponent<UILabel>().color = getPopularTextColor(m_popular);
			}
		}
	}
	
	/// <summary>
	/// Key under which this tile's save data and its building's save entry are stored.
	/// </summary>
	public int index
	{
		get
		{
			return m_index;
		}
		set
		{
			m_index = value;
		}
	}
	
	public int order
	{
		get
		{
			return m_order;
		}
		set
		{
			m_order = value;
		}
	}
	
	public int landCost
	{
		get
		{
			return m_landCost;
		}
	}
	
	public GameObject cardOn
	{
		get
		{
			return m_cardOn;
		}
	}
	public Vector3 posRoleOn
	{
		get
		{
			return m_posRoleOn;
		}
	}

	public bool isInitAddPopular
	{
		get 
		{
			return m_isInitAddPopular;
		}
		set
		{
			m_isInitAddPopular = value;
		}
	}
	
}
