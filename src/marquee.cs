/*
 * Runs a scrolling ticker: addText queues strings and Update cycles through them in two timed
 * steps per entry. In step 0 the label slides in to a fixed position near the left edge and rests
 * for five seconds. In step 1 it scrolls left until it is out of the view, and the next entry
 * starts two seconds after that scroll ends.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Investor Wars/Game/ui/marquee")]
public class marquee : MonoBehaviour {

	UILabel		m_infoLab;
	ArrayList 	m_infoList;

	int			m_step;
	int			m_curPlayIdx;
	float		m_runNextTimer;
	int			m_firstTargetPos;
	
	void Awake () {
	
		m_infoLab	=	transform.FindChild("infoText").GetComponent<UILabel>();
		m_infoList	=	new ArrayList();
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if( m_infoList.Count > 0 ){
	
			if( m_step == 0 && Time.time > m_runNextTimer ){			
		
				if( m_infoList.Count > 1 ){
					
					// With a single entry, the text set in addText stays on the label, so only
					// multi-entry lists swap text here.
					m_infoLab.text		=	m_infoList[m_curPlayIdx] as string;
				}
				
				// Each slide-in starts half the label width plus 60 to the right of centre; a
				// label 300 wide starts at 210.
				m_infoLab.gameObject.GetComponent<TweenPosition>().from[0]	=	m_infoLab.width/2f+60f;
				m_infoLab.gameObject.GetComponent<TweenPosition>().to[0]	=	m_firstTargetPos;
					
				m_infoLab.gameObject.GetComponent<TweenPosition>().duration	=	0.4f;
					
				m_infoLab.gameObject.GetComponent<TweenPosition>().Reset();
				m_infoLab.gameObject.GetComponent<TweenPosition>().PlayForward();
		
				m_runNextTimer	=	Time.time + 5.0f;
				m_step++;
			}
		
			if( m_step == 1 && Time.time > m_runNextTimer ){			
				
				m_infoLab.gameObject.GetComponent<TweenPosition>().from[0]	=	m_infoLab.transform.localPosition[0];
				// Scrolls left by the label width plus 20 at 80 units per second; a label 400 wide
				// takes 5 s, and the next slide-in comes 7 s later.
				m_infoLab.gameObject.GetComponent<TweenPosition>().to[0]	=	m_firstTargetPos-(m_infoLab.width+20);
						
				m_infoLab.gameObject.GetComponent<TweenPosition>().duration	=	m_infoLab.width/80.0f;
						
				m_infoLab.gameObject.GetComponent<TweenPosition>().Reset();
				m_infoLab.gameObject.GetComponent<TweenPosition>().PlayForward();
				
				m_runNextTimer = Time.time+m_infoLab.width/80.0f+2;
		
				// The index wraps to 0 after the last entry, so the entries keep cycling.
				if( ++m_curPlayIdx == m_infoList.Count ){
					m_curPlayIdx	=	0;
				}
		
				m_step	=	0;
			}	
		}
	}
	
	public void addText( string marqueeText, bool forcePlay ){
	
		if( forcePlay ){
			// forcePlay drops every queued entry, so the new text becomes the only entry and shows
			// at once.
			m_infoList	=	new ArrayList();
			m_step		=	0;
			m_curPlayIdx=	0;
		}
	
		if( m_infoList.Count == 0 ){
			m_infoLab.text		=	marqueeText;
			
			m_infoLab.gameObject.GetComponent<TweenPosition>().from[0]	=	m_infoLab.width/2+60;
			m_infoLab.gameObject.GetComponent<TweenPosition>().Reset();
			
			m_runNextTimer		=	Time.time;
			// Left edge of the panel view plus 22; a view 960 wide gives -458.
			m_firstTargetPos	=	-(int)(gameObject.GetComponent<UIPanel>().GetViewSize().x/2) + 22;
		}

		m_infoList.Add( marqueeText );
	}
}
