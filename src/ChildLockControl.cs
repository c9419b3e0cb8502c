/*
 * Implements a lock dialog. Digit buttons fill AnsInput up to four characters, ButtonClean deletes
 * the last character and ButtonConfirm checks the entry. While Questextup is shown, the entry is
 * compared with the stored password. After the third wrong password the dialog switches to an
 * arithmetic question built by SetQuesIntent. A correct entry in either mode destroys ChildLockOB
 * and, when both are set, sends FunctionName to GameObjectSendName. OnClose is raised from
 * OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChildLockControl : MonoBehaviour 
{	
	public UILabel Questext;
	public UILabel QuesIntent;
	public UILabel SafeCode;
	public UILabel AnsInput;
	public UILabel Questextup;
	public GameObject[] allbtn;
	public GameObject	ChildLockOB;
	private int CountPressAns;
	private string password;
	private string MathShowtxt;
	private string MathAns;
	public GameObject GameObjectSendName;
	public string FunctionName;
	private static Dictionary<string, int> ds;
	
	public event Action OnClose;
	
	private void Awake()
	{
		for(int i = 0; i < allbtn.Length;i++)
		{
			// All buttons share the same two handlers: clicks are told apart by GameObject name,
			// and presses swap the sprite.
			UIEventListener.Get(allbtn[i]).onClick = OnButtonClick;
			UIEventListener.Get(allbtn[i]).onPress = OnBtnPress;
		}
	}

	void Start () 
	{
		// "1111" is used when no "ParentPass" value has been saved.
		password = PlayerPrefs.GetString("ParentPass", "1111");
		SetQuesIntent();
		Questext.gameObject.SetActive (false);
		QuesIntent.gameObject.SetActive (false);
		Questextup.gameObject.SetActive (true);
		SafeCode.gameObject.SetActive(true);
	}
	
	void OnDestroy()
	{
		if(OnClose != null)
		{
			OnClose();
		}
	}
	
	public void CloseBoard()
	{
		Destroy(ChildLockOB);
	}
	
	public void OnButtonClick(GameObject button) 
	{	
		// The four-character limit applies only to digits. ButtonClean and ButtonConfirm below are
		// handled at any length.
		if(AnsInput.text.Length < 4)
		{
			switch(button.name)
			{
			case "Button_0":
				AnsInput.text = AnsInput.text + "0";
				break;
			case "Button_1":
				AnsInput.text = AnsInput.text + "1";
				break;
			case "Button_2":
				AnsInput.text = AnsInput.text + "2";
				break;
			case "Button_3":
				AnsInput.text = AnsInput.text + "3";
				break;
			case "Button_4":
				AnsInput.text = AnsInput.text + "4";
				break;
			case "Button_5":
				AnsInput.text = AnsInput.text + "5";
				break;
			case "Button_6":
				AnsInput.text = AnsInput.text + "6";
				break;
			case "Button_7":
				AnsInput.text = AnsInput.text + "7";
				break;
			case "Button_8":
				AnsInput.text = AnsInput.text + "8";
				break;
			case "Button_9":
				AnsInput.text = AnsInput.text + "9";
				break;
			}
		}		
		
		if(button.name == "ButtonClean")
		{
			if(AnsInput.text.Length != 0)
			{
				AnsInput.text = AnsInput.text.Substring(0,AnsInput.text.Length-1);
			}
		}
		
		if(button.name == "ButtonConfirm")
		{		
			CheckAns();
		}
	}
	
	public void OnBtnPress(GameObject button, bool isDown)
	{
		if(isDown)
		{
			// Every button in allbtn needs a UIChildLockbtnSet component with its sprite assigned.
			button.GetComponent<UIChildLockbtnSet>().sprite.spriteName = "No_button_hit";
		}
		else
		{
			button.GetComponent<UIChildLockbtnSet>().sprite.spriteName = "No_button_ori";
		}
	}
	
	public void CheckAns()
	{	
		// The mode is read from whether Questextup is active: Start shows it, and the third failed
		// password hides it.
		if(Questextup.gameObject.activeInHierarchy)
		{
			CountPressAns++;
			if(AnsInput.text == password)
			{
				Destroy(ChildLockOB);
				if (GameObjectSendName == null || FunctionName == null)
				{
				}
				else
					GameObjectSendName.SendMessage(FunctionName);
			}
			else	
			{
				// The first two wrong entries only clear the input. The third entry, once wrong,
				// shows the math question instead.
				if(CountPressAns < 3)
				{
					Questextup.text = ("输入错误！\n请重新输入");
					SafeCode.gameObject.SetActive(false);
					AnsInput.text = string.Empty;
				}
				else
				{
					AnsInput.text = string.Empty;
					// Masking is turned off so the typed arithmetic answer is readable.
					AnsInput.password = false;
					Questextup.gameObject.SetActive (false);
					Questext.gameObject.SetActive (true);
					SafeCode.gameObject.SetActive(false);
					QuesIntent.gameObject.SetActive (true);
					QuesIntent.text = MathShowtxt;
				}
			}
		}
		else
		{
			// In math mode wrong answers are not counted, so there is no limit on attempts.
			if(AnsInput.text == MathAns)
			{
				if (GameObjectSendName == null || FunctionName == null)
				{
				}
				else
					GameObjectSendName.SendMessage(FunctionName);
				Destroy(ChildLockOB);
			}
			else
			{
				Questext.text = ("答案错误！");
			}
		}
	}
	
	void SetQuesIntent()
	{
		// Random.Range with int bounds excludes the maximum, so each operand is 1 to 9.
		int Set = UnityEngine.Random.Range(1,10);
		int Secone = UnityEngine.Random.Range(1,10);
		int Thrird = UnityEngine.Random.Range(1,10);

		bool plusminus = true;

		bool Operator = true;	//true 乘法 false 除法
		
		// Division is chosen only when Secone is at least Thrird and divides evenly, and
		// multiplication otherwise. For example, 8 and 4 give 8÷4, 7 and 4 give 7×4, and 3 and 5
		// give 3×5.
		if(Secone >= Thrird)	//a大於b的時候也要鎖在判斷規則上 乘跟除要判斷 不然一定要a大 不能一起出現 
		{
			Operator = false;
			if ((Secone % Thrird) == 0)
			{
				Operator = false;
			}
			else 
			{
				Operator = true;
			}

		}else{
			Operator = true;
		}
		
		// Subtraction is chosen only when Set exceeds the product or quotient, which keeps the
		// answer positive. For example, 9, 8 and 4 give 9－8÷4 with answer 7, while 2, 3 and 5 give
		// 2＋3×5 with answer 17.
		if(Operator)
		{
			if(Set > (Secone) * (Thrird))
			{
				plusminus = false;
			}
			
			else
			{
				plusminus = true;
			}
		} 
		else 
		{
			if (Set > (Secone) / (Thrird))
			{
				plusminus = false;
			}
			else
			{
				plusminus = true;
			}
		}
			
		if(!plusminus && !Operator)
		{
			MathShowtxt =(Set.ToString() + "－" + Secone.ToString() + "÷" + Thrird.ToString() +  "＝？");
			// The integer division is exact, because division is only picked when the remainder is
			// zero.
			MathAns = (Set - Secone/Thrird).ToString();
		}
		else if(plusminus && !Operator)
		{
			MathShowtxt = (Set.ToString() + "＋" + Secone.ToString() + "÷" + Thrird.ToString() + "＝？");
			MathAns = (Set + Secone/Thrird).ToString();
		}
		else if(!plusminus && Operator)
		{
			MathShowtxt = (Set.ToString() + "－" + Secone.ToString() + "×" + Thrird.ToString() + "＝？");
			MathAns = (Set - Secone*Thrird).ToString();
		}
		else
		{
			MathShowtxt = Set.ToString() + "＋" + Secone.ToString() + "×" + Thrird.ToString() + "＝？";
			MathAns = (Set + Secone*Thrird).ToString();
		}
	}
}
