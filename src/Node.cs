/*
 * Scene root component: on load it runs one-time global setup, records itself as the current node
 * and location, and may save the profile. Static flags make title prefabs spawn once per run and
 * game prefabs once, when the first node not marked title-only wakes. LoadNode freezes time before
 * switching scenes, and a node's OnDestroy restores the saved time scale. Start applies the node's
 * audio, GUI visibility, first prompt and visited flag.
 */
using UnityEngine;

[AddComponentMenu("Node/Node")]
public class Node : MonoBehaviour {
	public static Node CurrentNode { get { return s_currentNode; } }

	public AudioClip m_BGM;
	public AudioClip m_ambient;
	public bool m_titleInitOnly;
	public bool m_sceneHasGUI = true;
	public PromptableLauncher m_firstResponder;
	public Collider m_backHotspot;
	public bool m_saveOnArrival = true;

	public string NodeName { get; protected set; }
	public Collider BackHotspot { get { return m_backHotspot; } }

	public const int kNodeBGMPriority = 0;
	public const int kNodeAmbientPriority = 0;

	private const string kEngineTitleInitPrefabPath = "EngineTitleInitPrefabs";
	private const string kTitleInitPrefabPath = "TitleInitPrefabs";
	private const string kPlatformTitleInitPrefabPath = "PlatformTitleInitPrefabs";
	private const string kGameInitPrefabPath = "GameInitPrefabs";

	private static bool s_titleInitDone;
	private static bool s_gameInitDone;
	private static Node s_currentNode;
	private static string s_nextNodeName = string.Empty;
	private static float? m_oldTimeScale;

	/// <summary>
	/// Time stays frozen until a Node is destroyed; the name is kept as a fallback for Awake.
	/// </summary>
	public static void LoadNode(string nodeName) {
		s_nextNodeName = nodeName;
		m_oldTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		Application.LoadLevel(nodeName);
	}

	private void Awake() {
		InitializeSceneIfNecessary();

		s_currentNode = this;
		NodeName = Application.loadedLevelName;

		// When the level name comes back empty, the name passed to LoadNode is used instead.
		if(NodeName == string.Empty) {
			NodeName = s_nextNodeName;
		}

		StateManager.CurrentLocationVar().Value = NodeName;
		if(m_saveOnArrival && ProfileManager.CurrentProfile != null) {
			ProfileManager.CurrentProfile.Save();
			Debug.Log("Saved at location " + NodeName + ".");
		}
	}

	private void InitializeSceneIfNecessary() {
		if(!s_titleInitDone) {
			if(Debug.isDebugBuild && !Application.isEditor) {
				Application.RegisterLogCallback(ErrorDisplay.LogHandler);
				Debug.Log("Log Handler Installed");
			}

			AddAllToScene(kEngineTitleInitPrefabPath);
			AddAllToScene(kPlatformTitleInitPrefabPath);
			AddAllToScene(kTitleInitPrefabPath);

			s_titleInitDone = true;

			// A first node that is not title-only means play started inside a game level, so a
			// test profile is installed before the game init below loads it.
			if(!m_titleInitOnly) {
				Debug.Log("Jumped into game level, using testing profile.");
				ProfileManager.UseTestProfile();
			}
		}

		if(!s_gameInitDone && !m_titleInitOnly) {
			AddAllToScene(kGameInitPrefabPath);
			ProfileManager.CurrentProfile.Load();
			s_gameInitDone = true;
		}
	}

	/// <summary>
	/// Instances persist across scene loads, which is why each init group must be spawned only
	/// once.
	/// </summary>
	private void AddAllToScene(string resourcesPath) {
		Object[] found = Resources.LoadAll(resourcesPath, typeof(Transform));
		for(int i = 0; i < found.Length; ++i) {
			DontDestroyOnLoad(GameObject.Instantiate(found[i]));
		}
	}

	private void Start() {
		if(!m_titleInitOnly) {
			Subtitles.HaltSubtitle();
		}

		if(m_BGM != null) {
			AudioManager.PlayBGM(m_BGM, kNodeBGMPriority);
		}
		AudioManager.PlayAmb(m_ambient, kNodeAmbientPriority);

		if(m_sceneHasGUI) {
			GameGUIManager.Visible = true;
			GameGUIManager.Interactive = true;
		} else {
			GameGUIManager.Visible = false;
			GameGUIManager.Interactive = false;
		}

		if(m_firstResponder != null) {
			ActionQueue queue = m_firstResponder.ReadyActionQueue;
			if(queue != null) {
				m_firstResponder.Prompt();
			}
		}

		// Visited is recorded only when a StateBool named "visited " plus the node name already
		// exists.
		if(StateManager.FindVariable("visited " + NodeName) as StateBool != null) {
			(StateManager.FindVariable("visited " + NodeName) as StateBool).Value = true;
		}
	}

	private void OnDestroy() {
		if(Application.isPlaying && m_oldTimeScale != null) {
			Time.timeScale = m_oldTimeScale.Value;
		}
		AudioManager.CancelBGM(m_BGM);
		AudioManager.CancelAmb(m_ambient);
	}
}
