/*
 * Test harness that lists SceneNames as buttons, loads the clicked scene and respawns Player
 * there. A list button's OnClick reaches OnChangeScene through the static Instance. Update then
 * spots the new level by comparing SceneName with the loaded level name, and calls OnChangedScene.
 * Each frame the player instance is placed where the drag camera's view center hits the ground
 * layer.
 */
using UnityEngine;
using AlsaVik;

public class TestScenes : MonoBehaviour {
	static public TestScenes Instance = null;
			
	/*
	 * SceneNames[0]에 속성으로 주면 Level은 [1]부터 들어가야한다.
	 */
	public string[]SceneNames;
	public string	SceneNameFilter = "Scene_";
	
	public UIPopupList 	UISceneList;
	public UIScrollView	UISceneView;
	public GameObject	UISceneViewItem;
	public UILabel		UISceneName;
	
	public Vector3 CameraDir = new Vector3(1f, 2f, 1f);
	public float CameraDistance = 4f;
	
	public GameObject Player;
	public int BeginSceneID = 3;
	
	
	public string SceneName { get; set; }
	
	UIRoot Root;
	GameObject PlayerInstance;
	xDragCamera DragCamera;
	
	void Awake()
	{
		// Set in Awake so list buttons can reach this object from their OnClick.
		TestScenes.Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// Seeded with the current level, so the first scene does not trigger OnChangedScene and
		// only later loads do.
		SceneName		= Application.loadedLevelName;
		DragCamera = Camera.main.GetComponent<xDragCamera>();
			if(DragCamera == null)
				Debug.LogError("MainCamera에 ViewDrag 콤포넌트가 필요하다.");
		
		if(UISceneView == null)
		{
			Debug.LogError("UISceneGrid==null");
			return;
		}
		
		if(UISceneViewItem == null)
		{
			Debug.LogError("UISceneGridItem==null");
			return;
		}
		
		
		UIGrid UISceneGrid = UISceneView.transform.FindChild("Grid").GetComponent<UIGrid>();
		foreach(string name in SceneNames)
		{
			GameObject newItem = NGUITools.AddChild(UISceneGrid.gameObject, UISceneViewItem);
			// The item's object name doubles as the scene name that SceneListViewButton passes
			// back.
			newItem.name = name;
			newItem.transform.FindChild("SceneName").GetComponent<UILabel>().text = name;
		}
		
		UISceneGrid.Reposition();
		
		UISceneView.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(SceneName != Application.loadedLevelName)
			OnChangedScene();
		
		if(PlayerInstance != null)
		{
			if(DragCamera != null)
			{
				Ray TestRay = DragCamera.DragCamera.ScreenPointToRay(DragCamera.ViewCenter);
				
				RaycastHit hit;
				// If the ray misses the ground layer, the player keeps its last position.
				if(Physics.Raycast(TestRay, out hit, Mathf.Infinity, DragCamera.GroundLayerMask))
				{
					PlayerInstance.transform.position = hit.point;
				}
			}
		}
	}
	
	void OnChangedScene()
	{
		SceneName = Application.loadedLevelName;
		Camera.main.backgroundColor	= RenderSettings.fogColor;
		
		GameObject PlayerSpawn = GameObject.Find("PlayerSpawn");
		if(PlayerSpawn == null)
			PlayerSpawn = GameObject.Find("Playerspawn");
		
		if(PlayerSpawn == null)
			PlayerSpawn = GameObject.Find("playerspawn");
			
		Vector3 SpawnPostion = Vector3.zero;
		if(PlayerSpawn != null)
			SpawnPostion = PlayerSpawn.transform.position;
		
		if(PlayerInstance != null)
		{
			Destroy(PlayerInstance);
			PlayerInstance = null;
		}
		
		if(Player != null)
		{
			PlayerInstance		= (GameObject)Instantiate(Player);
			PlayerInstance.transform.position = SpawnPostion;
		}
		
		// With the defaults (1,2,1) times 4, the camera sits at spawn plus (4,8,4) looking back at
		// the spawn; with no spawn object found, that spawn is the origin.
		Camera.main.transform.position = SpawnPostion + CameraDir * CameraDistance;
		Camera.main.transform.LookAt(SpawnPostion);
	}

	void OnGUI () {
	}
	
	
	public void OnZoomIn()
	{
		// Scales the position toward the world origin, not toward the view target: (10,0,0)
		// becomes (9,0,0), and OnZoomOut turns it into (11,0,0).
		Camera.main.transform.position = Camera.main.transform.position - Camera.main.transform.position * 0.1f;
	}
	
	public void OnZoomOut()
	{
		Camera.main.transform.position = Camera.main.transform.position + Camera.main.transform.position * 0.1f;
	}
	
	public void OnShowSceneList()
	{
		UISceneView.gameObject.SetActive(!UISceneView.gameObject.activeSelf);
	}
	
	public void OnChangeScene(string SceneName)
	{
		xDebug.Log(SceneName);
		
		Application.LoadLevel(SceneName);
		UISceneView.gameObject.SetActive(false);
		UISceneName.text = SceneName;
	}
}
