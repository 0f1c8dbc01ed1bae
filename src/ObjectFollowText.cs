/*
 * Moves each icon sideways every frame by offsetX per character of the sibling Text, measured from
 * the local positions the icons had at Start; for example, with offsetX 50 and three characters
 * each icon sits 150 units right of where it started.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// make object follow in horizon if text.text contain charactor.
/// </summary>
[RequireComponent(typeof(Text))]
public class ObjectFollowText : MonoBehaviour {

	public Text text;
	public GameObject[] icon ;
	private float m_posX = 0f;
	private Vector3[] m_default_postion;
	public float offsetX = 50f;

	void Start(){
		text = GetComponent<Text>();
		m_default_postion = new Vector3[icon.Length];
		for(int i = 0;i<icon.Length;i++){
			m_default_postion[i] = icon[i].transform.localPosition;
		}
	}

	void Update(){
		
		int count = text.text.Length;
		if(count>0){
			m_posX = offsetX * text.text.Length;
		}else{
			m_posX = 0;
		}
		float diff = 0f;
		for(int i = 0;i<icon.Length;i++){
			diff = m_posX + m_default_postion[i].x;	
			icon[i].transform.localPosition = new Vector3(diff , icon[i].transform.localPosition.y , icon[i].transform.localPosition.z);
		}
	}
}
