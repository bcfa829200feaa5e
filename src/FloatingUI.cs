/*
 * Floating text-and-icon widget shown over a world object. Spawn clones a prefab, and Initialize
 * parents the clone under the UIRoot, sets its text, color and icon, and hides the panel. On the
 * first LateUpdate after that, the panel becomes visible. Then, by ActionType, the widget either
 * stays over the target every frame by projecting the target through the world camera into the GUI
 * camera, or starts an upward tween and a fade once and destroys itself when the fade ends.
 * mActionStart marks that first frame.
 */
using UnityEngine;
using AlsaVik;

[RequireComponent(typeof(UIPanel))]
public class FloatingUI : xMonoBehaviour {

	public enum eActionType
	{
		Following = 0, // 대상과 함께 움직임
		ScrollUp	  // 위로 올라가며 사라짐
	}
	public eActionType	     ActionType = eActionType.Following;
	
	public UILabel           TextLabel;
	public string            Text
	{
		get { return (TextLabel != null) ? TextLabel.text : string.Empty; }
		set { if(TextLabel != null) TextLabel.text = value; }
	}
	
	public Color             TextColor
	{
		get { return (TextLabel != null) ? TextLabel.color : Color.black; }
		set { if (TextLabel != null) TextLabel.color = value; }
	}

	public UISprite 		 IconSprite;
	public string			 Icon												// 이미지 아틀라스에서 사용할 아이콘명
	{
		get { return (IconSprite != null) ? IconSprite.spriteName : string.Empty; }
		set { if (IconSprite != null) IconSprite.spriteName = value; }
	}
	
	private UIPanel          Panel;
	
	private Camera           WorldCamera;
	private Camera 			 GuiCamera;

	private GameObject       mTarget;
	public  GameObject       Target
	{
		get { return mTarget; }
		set
		{ 
			mTarget = value;
			// Target must not be null, because its layer picks WorldCamera, which AttachTarget
			// needs.
			WorldCamera = NGUITools.FindCameraForLayer(mTarget.layer);
		}
	}
	
	public UIFont            Font
	{
		get { return (TextLabel != null) ? TextLabel.bitmapFont : null; }
		set { if (TextLabel != null) TextLabel.bitmapFont = value; }
	}
	
	public Vector3	         FontSize
	{
		get { return (TextLabel != null) ? TextLabel.transform.localScale : Vector3.zero; }
		set { if (TextLabel != null) TextLabel.transform.localScale = value; }
	}
	
	public float			 PosDuration = 10.0f; // 위치이동 시간
	
	public float		     AlphaDuration = 2.0f;	// 소멸 시간

	private bool             mActionStart;
	public TweenPosition 	 TweenPosition;
	public TweenAlpha        TweenAlpha;
	
	void Awake()
	{
		// TextLabel and IconSprite are taken from this object first; Initialize searches children
		// only when these are still null.
		Panel          = GetComponent<UIPanel>();
		TextLabel      = GetComponent<UILabel>();
		IconSprite     = GetComponent<UISprite>();
		
		mActionStart   = false;
	}

	void Start()
	{
		// GuiCamera is set here, and Unity runs Start before the first LateUpdate, so AttachTarget
		// has it by then.
		GuiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	public static FloatingUI Spawn(FloatingUI Prefab, GameObject Target, string Text, Color TextColor, 
		string IconName = null)
	{
		// Instantiate runs Awake on the clone before Initialize, so Panel and any root label or
		// sprite are already set.
		FloatingUI Instance = (FloatingUI)Instantiate(Prefab);
		Instance.Initialize(Target, Text, TextColor, IconName);

		return Instance;
	}

	// 초기 설정 재적용
	public void Initialize(GameObject Target, string Text, Color TextColor, 
		string IconName = null)
	{
		// 다이나믹 위젯은 루트에 붙여줌. NGUIZ Panel시스템에서 명시적으로 위젯을 삭제하기 때문.
		transform.parent = Object.FindObjectOfType<UIRoot>().transform;

        // Example: text "123" names the object "FloatingUI-123".
        name              = string.Format("{0}-{1}", GetType().Name, Text);
		this.Target       = Target;
		
		transform.position   = Target.transform.position;
		transform.localScale = Vector3.one;
		// FontSize is the label's local scale, so this resets it to (1,1,1); if TextLabel is still
		// null here, the setter does nothing.
		FontSize             = transform.localScale;
		
		// With no root label, the loop keeps the last child label unless one named "TextLabel"
		// ends it early.
		if (TextLabel == null)
		{
			UILabel[] labels = GetComponentsInChildren<UILabel>();
			if (labels != null)
			{
				foreach (UILabel tl in labels)
				{
					TextLabel = tl;
		
					if( TextLabel.name=="TextLabel" ) 
						break; // 프리팹에서 이름을 지정해줌으로 이름이 맞는 객체 선정
				}
			}
		}

		// Same rule for sprites: the last child sprite wins unless one is named "IconSprite".
		if (IconSprite == null)
		{
			UISprite[] sprites = GetComponentsInChildren<UISprite>();
			if (sprites != null)
			{
				foreach (UISprite s in sprites)
				{
					IconSprite = s;
					
					if( IconSprite.name=="IconSprite" ) 
						break; // 프리팹에서 이름을 지정해줌으로 이름이 맞는 객체 선정
				}
			}
		}
		
		this.Text               = Text;
		this.TextColor          = TextColor;
		
		mActionStart		    = false;
		
		if (!string.IsNullOrEmpty(IconName)) { Icon = IconName; }
		
		// Initialize also clears mActionStart, so LateUpdate sets the alpha back to 1 on the next
		// frame.
		Panel.alpha = 0.0f;						// 실제 그려질 때 위치로 이동했을 때보여져야 한다.
	}

	// 대상 객체와 함께 움직임. (효과가 멈추는 시점에 이 기능을 꺼야 한다.
	private void AttachTarget()
	{
		// The target's world position becomes a viewport fraction in its own camera and then a
		// world point in the GUI camera; z is zeroed to keep the widget on the UI plane.
		Vector3 pos               = WorldCamera.WorldToViewportPoint(Target.transform.position);
		pos                       = GuiCamera.ViewportToWorldPoint(pos);
		pos.z                     = 0.0f;
		transform.position        = pos;
	}

	// 위로 이동
	private void SetTweenPosition()			// 최초 1회 시작
	{
		if (TweenPosition == null)
		{
			// Begin tweens from the current position to itself; the next line moves the end point
			// 1000 units up, reached over PosDuration seconds.
			TweenPosition = TweenPosition.Begin(gameObject, PosDuration, transform.position);
			TweenPosition.to = TweenPosition.value + Vector3.up * 1000.0f;
		}
	}
	
	private void SetTweenAlpha()			// 최초 1회 시작
	{
		if (TweenAlpha == null)
		{
			// Fades from 1 to 0 over AlphaDuration; the null check keeps a later call from
			// restarting a running fade.
			TweenAlpha     = TweenAlpha.Begin(gameObject, AlphaDuration, 1.0f);
			TweenAlpha.to  = 0.0f;
		}
	}
	
	// 대상을 따라 이동
	private void OnFollowing()
	{
		// 걷는 대상을 따라 다니기
		AttachTarget();
	}

	private void OnScrollUp()
	{
		// 시작할 때 한 번
		if (!mActionStart)
		{
			// 현재 위치부터 up^ 효과 재생
			AttachTarget();
			
			SetTweenPosition();
			SetTweenAlpha();
		}

		// Destruction follows the fade alone, so with the defaults the widget lives about 2
		// seconds, well before the 10-second rise ends.
		if (TweenAlpha.value <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
	
	public void LateUpdate()
	{
		if(!mActionStart)
		{
			// 1개의 프레임 뒤에는 보이도록 활성화 한다.
			Panel.alpha = 1.0f;
		}
		
		switch(ActionType)
		{
		// Following never ends by itself; the widget tracks the target until something else
		// removes it.
		case eActionType.Following: OnFollowing(); break;
		case eActionType.ScrollUp:  OnScrollUp();  break;
	 	}
		

		// This is set at the end of every call, so the first-frame branches above run only once
		// per Initialize.
		mActionStart = true;
	}
}
