/*
 * Shows a finish time as three digit sprites (m:ss) and colours the clock and digits by award.
 * setUp rounds the time, builds and fills the digits, and records the award state that Start turns
 * into a colour. _state defaults to GOLD, the enum's first value, so setUp must run before Start
 * for the colour to match the award.
 */
using UnityEngine;
	using System.Collections.Generic;


public class ClockControl : MonoBehaviour {

	public enum State{
		GOLD,
		SILVER,
		BRONZE,
		NORM
	}


	private SpriteRenderer _sr;
	public GameObject DigitPF;
	private List<GameObject> _digits = new List<GameObject>();

	private float _curTime;
	private float _timeTaken;

	private int _mins;
	private int _secs;


	public bool beWhite;

	private State _state;
	
	private Color32 _norm = new Color32(164,0,67,255);
	private Color32 _bronze = new Color32(240,141,0,255);
	private Color32 _silver = new Color32(207,180,194,255);
	private Color32 _gold = new Color32( 242,192,20,255);

    // Use this for initialization
    void Start () {
		_sr = GetComponent<SpriteRenderer>();
		
		// NORM is coloured only when beWhite is false; otherwise the sprites keep their own
		// colours.
		if(_state == State.NORM && beWhite == false){
			setColour(_norm);
		}else if(_state == State.GOLD){
			setColour(_gold);
		}else if(_state == State.SILVER){
			setColour(_silver);
		}else if(_state == State.BRONZE){
			setColour(_bronze);
		}

	}

	public void setUp(float timeTaken,GameController.Award cup){
		_timeTaken = Mathf.Round(timeTaken);
		setDigits();
		displayTime();
		
		if(cup == GameController.Award.NONE){
			_state = State.NORM;
		}else if(cup == GameController.Award.GOLD){
			_state = State.GOLD;
		}else if(cup == GameController.Award.SILVER){
			_state = State.SILVER;
		}else if(cup == GameController.Award.BRONZE){
			_state = State.BRONZE;
		}
		
	}

	private void setColour(Color32 c){
		_sr.color = c;
		for(int i = 0; i < _digits.Count; i++){
			_digits[i].GetComponent<SpriteRenderer>().color = c;
		}
	}

	private void setDigits(){
		
		_curTime = _timeTaken;
		_mins = 0;
		_secs = 0;
		
		float xGap = 0.2f;
		
		// Trace: i=0 sits at x -0.07, i=1 at 0.13 (gap 0.2), then the gap drops to 0.165 so i=2
		// sits at 0.26, placing the two seconds digits closer together.
		for(int i = 0; i < 3; i++){
			GameObject d = Instantiate(DigitPF);
			NumberFrame n = d.GetComponent<NumberFrame>();
			
			n.show(0);
		
			d.transform.position = transform.position;
			d.transform.parent = gameObject.transform;
			
			Vector3 pos = d.transform.localPosition;
			
			pos.x = -0.07f;
			pos.x += xGap * i;
			d.transform.localPosition = pos;
			
			_digits.Add(d);

			xGap -= 0.035f*i;
		}
		
	}
	
	private void displayTime(){
		
		int m = 0;
		int s = 0;
		float f = _curTime;
		
		// Times of 10 minutes or more show 9:59. For example 125 seconds shows 2:05.
		while(f >= 60){
			f -= 60f;
			m++;
			if(m > 9){//can only display up to 9 minutes
				m = 9;
				f = 59;
			}
		}
		s = Mathf.FloorToInt(f);
		
		// _mins and _secs start at 0 and the digits already show 0, so zero values need no update.
		if(m != _mins){
			_mins = m;
			
			NumberFrame n = _digits[0].GetComponent<NumberFrame>();
			n.show(_mins);
		}
		
		if(s != _secs){
			_secs = s;
			int t0 = 0;//only have this for when seconds are under 10 ie 01 instead of 1
			int t1 = 0;
			
			// Splits seconds into tens and units through the string form, so 5 gives 0 and 5 and
			// 47 gives 4 and 7.
			string str = s.ToString();
			if(str.Length < 2){
				t1 = s;
			}else{
				char c = str[0];
				t0 = int.Parse(c.ToString());
				c = str[1];
				t1 = int.Parse(c.ToString());
			}
			
			NumberFrame n1 = _digits[1].GetComponent<NumberFrame>();
			NumberFrame n2 = _digits[2].GetComponent<NumberFrame>();
			
			n1.show(t0);
			n2.show(t1);

		}
	}
}
