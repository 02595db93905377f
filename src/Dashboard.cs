/*
 * Shows the running time and score on an in-scene board by polling Controller.sharedController,
 * and stops once that is gone. Updates are skipped while the board's renderer is not visible.
 */
using UnityEngine;
using System.Collections;

public class Dashboard : MonoBehaviour
{
	public float time;
	public float points;
	
	public Renderer construction;
	public TextMesh timeValueText;
	public TextMesh pointsValueText;
	public TextMesh deltaText;
	
	protected void Start(){
		useGUILayout = false;
		
		StartCoroutine(updateValues());
		StartCoroutine(updatePoints());
	}
	
	private IEnumerator updateValues(){
		while(Controller.sharedController){
			if(construction.isVisible){
				timeValueText.text = string.Format("{0:0.0}", Controller.sharedController.distanceTime);
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// The stored score and passed flag are read once at start. For a passed level the board shows
	/// the difference, so stored 200 and current 180 shows (-20).
	/// </summary>
	private IEnumerator updatePoints(){
		int oldPoints = App.CurrentLevel.Points;
		bool passed = App.CurrentLevel.Passed;
		deltaText.text = string.Empty;
		
		while(Controller.sharedController){
			if(construction.isVisible){
				float points = Controller.sharedController.Points;
				
				pointsValueText.text = string.Format("{0:0}", points);
				
				if(passed){
					float delta = points - oldPoints;
					string sign = "+";
					if(delta < 0){
						sign = "-";
					}
					
					delta = Mathf.Abs(delta);
					
					deltaText.text = string.Format("({0}{1:0})", sign, delta);
				}
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
