/*
 * One leaderboard row fed by Unity's social platform score and user profile objects. The setters
 * only store data and raise flags; Update applies them later, filling rank, plate sprite and score
 * once, and polling the profile each frame until its avatar image is available. isSelf must be set
 * before the next Update after scoreData, since that Update picks the plate sprite.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/scoreItemInLeaderBoard")]
public class scoreItemInLeaderBoard : MonoBehaviour {
	private GameObject					m_avaterImg;
	private UILabel						m_nameLab;
	
	private UILabel						m_placeLab;
	private UILabel						m_rankNumLab;
	private UILabel						m_scoreNumLab;
	
	private UISprite					m_roleImg;
	
	private UnityEngine.SocialPlatforms.IScore	m_scoreData;
	private UnityEngine.SocialPlatforms.IUserProfile m_userData;

	/// <summary>
	/// Flags raised by the setters and consumed in Update.
	/// </summary>
	private bool						m_updateScoreData;
	private bool						m_updateUserData;
	private bool						m_isSelf;

	public	void	initChildObject(){
		m_avaterImg		= base.transform.FindChild("avaterImg").gameObject;
		m_nameLab		= base.transform.FindChild("nickname").GetComponent<UILabel>();
		m_placeLab		= base.transform.FindChild("place").GetComponent<UILabel>();
		m_rankNumLab	= base.transform.FindChild("rank/num").GetComponent<UILabel>();
		m_scoreNumLab	= base.transform.FindChild("scoreLab/num").GetComponent<UILabel>();
		m_roleImg		= base.transform.FindChild("roleImg").GetComponent<UISprite>();

	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_updateScoreData) {
			m_updateScoreData			= false;
			
			m_placeLab.text				= m_scoreData.rank.ToString();
			UnityEngine.Debug.Log("user place:" + m_scoreData.rank);

			if(!isSelf){
				// Ranks 1, 2 and 3 get their own plate sprite and every other rank the shared one;
				// the player's own row always gets the self plate, whatever its rank.
				switch( m_scoreData.rank ){
				case 1:
					base.gameObject.GetComponent<UISprite>().spriteName = "lobby_stageinfo_rankingplate_1st";
					break;
					
				case 2:
					base.gameObject.GetComponent<UISprite>().spriteName = "lobby_stageinfo_rankingplate_2nd";
					break;
					
				case 3:
					base.gameObject.GetComponent<UISprite>().spriteName = "lobby_stageinfo_rankingplate_3rd";
					break;
					
				default:
					base.gameObject.GetComponent<UISprite>().spriteName = "lobby_stageinfo_rankingplate_other";
					break;
				}
			}else{
				base.gameObject.GetComponent<UISprite>().spriteName = "lobby_stageinfo_rankingplate_otherself";
			}



			m_scoreNumLab.text			= m_scoreData.value.ToString();

			NGUITools.SetActive(base.transform.FindChild("scoreLab").gameObject, true);
			
			UnityEngine.Debug.Log("user score:" + m_scoreData.value);
		}
		if (m_updateUserData) {
			// The name is written once, while the label is still empty and the profile has a name.
			if( ( m_nameLab.text.Length == 0 ) && m_userData.userName.Length > 0){
				UnityEngine.Debug.Log("user name:" + m_userData.userName);
				m_nameLab.text				= m_userData.userName;
			}
			
			// The flag stays set until the profile has an image, so Update keeps checking each
			// frame until it arrives.
			if(m_userData.image != null){
				m_updateUserData			= false;
				m_avaterImg.GetComponent<UITexture>().mainTexture			= m_userData.image;
				
				UnityEngine.Debug.Log("user Data set");
			}
		}
	}
	
	public UnityEngine.SocialPlatforms.IScore scoreData{
		get{
			return m_scoreData;
		}

		set{
			m_scoreData		= value;

			if (m_scoreData != null) {
				UnityEngine.Debug.Log("rank " + m_scoreData.rank);
				m_updateScoreData	= true;
				// Names the row by rank padded to three digits, e.g. rank 12 gives scoreItem012.
				base.gameObject.name = string.Format("scoreItem{0:000}" , m_scoreData.rank);
			}else{
				UnityEngine.Debug.Log("scoreData is null");
				m_placeLab.text			= string.Empty;
				m_scoreNumLab.text		= string.Empty;
			}
		}
	}

	public UnityEngine.SocialPlatforms.IUserProfile userData{
		get{
			return m_userData;
		}
		
		set{
			m_userData		= value;
			// A null profile clears the avatar and name at once rather than waiting for Update.
			if(m_userData != null){
				m_updateUserData	= true;
			}else{
				m_avaterImg.GetComponent<UITexture>().mainTexture	= null;
				m_nameLab.text										= string.Empty;
			}
		}
	}

	// isSelf   // when it is self turned , just set it the spcial color
	public	bool	isSelf{
		get{
			return m_isSelf;
		}

		set{
			m_isSelf = value;
		}
	}
}
