/*
 * Copies the card-package textures into a static ArrayList at Start and returns them by index. Any
 * index at or beyond the count gives element 0.
 */
using UnityEngine;
using System.Collections;


public class cardpackageTextures : MonoBehaviour {

	public Texture[]					cardPackageTextureBox;								// 卡包貼圖
    private static ArrayList			m_cardPackageTexturArr;

	// Use this for initialization
	void Start () {
        int c = 0;
        m_cardPackageTexturArr = new ArrayList();
        foreach ( Texture script in cardPackageTextureBox ) {
            m_cardPackageTexturArr.Add(cardPackageTextureBox[c]);
            c++;
        }
	}

	// Update is called once per frame
	void Update () {
	
	}

	public static Texture cardPackageTextur(int idx) {
		// For example, with four packages, idx 4 or 9 returns package 0.
		if ( idx>=m_cardPackageTexturArr.Count ) {
            	return m_cardPackageTexturArr[0] as Texture;
        }
		return m_cardPackageTexturArr[idx] as Texture;
	}
}
