/*
 * Two buttons act as one on/off switch: setting isON shows only the matching button, and clicking
 * the visible one flips the state and reports the new value through onClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageToggle1 : MonoBehaviour {

	public delegate void OnClick(bool isON);
	public event OnClick onClick;

	public Button btnSliderOn;
	public Button btnSliderOff;

	private bool _isON;
	public bool isON{
		get{
			return _isON;
		}
		set{
			_isON=value;
			SetStatus();
		}
	}
	void Start () {
		btnSliderOff.onClick.AddListener(()=>{
			isON=true;
			if(onClick!=null){
				onClick(isON);
			}
		});	
		btnSliderOn.onClick.AddListener(()=>{
			isON=false;
			if(onClick!=null){
				onClick(isON);
			}
		});
	}
	public void SetStatus(){
		btnSliderOn.gameObject.SetActive(_isON);
		btnSliderOff.gameObject.SetActive(!_isON);
	}
}
