/*
 * Turns the inspector texture arrays into static lookups when Start runs. Trick-card and
 * destiny-card faces are keyed by the number in their names, and card backs are kept by array
 * position. Static getters return a fallback when a key or index is missing: destiny key 1, trick
 * key 1001, or back index 0. Until Start has run, all three collections are null.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cardTextures : MonoBehaviour {

    public Texture[]					destinyTextureBox;								// 卡片正面在場景裡的 骰子卡
    public Texture[]					trickCardsTextureBox;							// 卡片正面在場景裡的 道具卡
    public Texture[]					cardBackTextureBox;		              			// 卡片背面貼圖
    
    private static ArrayList			m_cardbackArr;
    private static Dictionary<int, Texture>			m_trickCardsTextureDictionary;
    private static Dictionary<int, Texture>			m_detinyCardsTextureDictionary;

	// Use this for initialization
	void Start () {
        m_trickCardsTextureDictionary           = new Dictionary<int, Texture>();
        foreach ( Texture script in trickCardsTextureBox ) {
			if ( script.name.IndexOf("trickcard_") != -1 ) {
        		// Trim removes any of the characters in "trickcard_" from both ends rather than a
        		// prefix, so "trickcard_1001" becomes "1001" and then 1001. Convert.ToInt32 throws
        		// FormatException if anything other than digits is left.
        		int sno = Convert.ToInt32( script.name.Trim("trickcard_".ToCharArray()) );
				if ( !m_trickCardsTextureDictionary.ContainsKey(sno) ) {
	        		m_trickCardsTextureDictionary.Add(sno, script);
				}
	            else Debug.LogError("卡片道具之ID重複:"+sno.ToString());
			}
        }

    	m_detinyCardsTextureDictionary							= new Dictionary<int, Texture>();
        foreach ( Texture script in destinyTextureBox ) {
			if ( script.name.IndexOf("destinycard_") != -1 ) {
        		// The same character-set trim is used with "destinycard_", so "destinycard_7"
        		// gives 7.
        		int sno = Convert.ToInt32( script.name.Trim("destinycard_".ToCharArray()) );
				if ( !m_detinyCardsTextureDictionary.ContainsKey(sno) ) {
	        		m_detinyCardsTextureDictionary.Add(sno, script);
				}
	            else Debug.LogError("卡片骰子之ID重複:"+sno.ToString());
			}
        }

        // c always equals the loop position, so each back texture keeps its inspector index, and
        // cardBackTexture(idx) returns element idx.
        int c = 0;
        m_cardbackArr						= new ArrayList();
        foreach ( Texture script in cardBackTextureBox ) {
            m_cardbackArr.Add(cardBackTextureBox[c]);
            c++;
        }
	}

	// Update is called once per frame
	void Update () {
	
	}

	public static Texture destinyCardTexture(int sno) {
		if ( m_detinyCardsTextureDictionary.ContainsKey(sno) ) {
            	return m_detinyCardsTextureDictionary[sno];
        }
        // The fallback also goes through the indexer, so if key 1 is absent a KeyNotFoundException
        // is thrown.
        return m_detinyCardsTextureDictionary[1];
	}

	
	public static Texture trickCardTexture(int sno) {
		if ( m_trickCardsTextureDictionary.ContainsKey(sno) ) {
            	return m_trickCardsTextureDictionary[sno];
        }
        return m_trickCardsTextureDictionary[1001];
	}
	

	public static Texture cardBackTexture(int idx) {
		// Only indexes past the end are redirected, so idx 5 with three backs returns back 0. A
		// negative idx reaches the ArrayList indexer and throws, and with an empty list even the
		// fallback throws.
		if ( idx>=m_cardbackArr.Count ) {
            	return m_cardbackArr[0] as Texture;
        }
		return m_cardbackArr[idx] as Texture;
	}
	

}
