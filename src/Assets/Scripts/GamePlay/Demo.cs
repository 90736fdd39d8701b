using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[DisallowMultipleComponent]
public class Demo : MonoBehaviour
{
	#region Variables
	// These are just examples and can be removed. Just for display in the inspector.
	// Just specifying [SerializeField] will have the variable show up in the inspector.
	[SerializeField] private bool _testBool;
	[SerializeField] private int _testInt;
	[SerializeField] private float _testFloat;
	[SerializeField] private string _testString;

	[SerializeField] private Vector2 _testVector2;
	[SerializeField] private Vector3 _testVector3;
	[SerializeField] private GameObject _testGameObject;
	[SerializeField] private GameObject _testPrefab;
	[SerializeField] private Transform _testTransform;
	[SerializeField] private RectTransform _testRectTransform;
	[SerializeField] private Image _testImage;
	[SerializeField] private Button _testButton;
	[SerializeField] private ScrollRect _testScrollRect;
	[SerializeField] private Scrollbar _testScrollbar;
	[SerializeField] private Slider _testSlider;
	[SerializeField] private TextMeshProUGUI _testTextMeshProUGUI;
    #endregion

	#region MonoBehaviour
	private void Awake()
	{
		// Use Awake to get references to other GameObjects. Don't do this in Start.
	}

	private void Start()
	{
		// Setup everything you need for play here.
	}

	// This is the place to put all the control logic. Timers, counters, states, and so forth.
	// Remember not too expensive of calls in here, find Physics2D calls heavy.
	private void Update()
	{
	}
	#endregion

	#region Demo
	[DisableInEditorMode]
	[Button("First Demo Method", ButtonSizes.Small)]
	public void FirstDemoMethod()
    {
		string str = "demoooo";
        str = str.RemoveEverythingAfterFirst("o");
        Debug.Log(str);
    }

	[DisableInEditorMode]
	[Button("Second Demo Method", ButtonSizes.Small)]
	public void SecondDemoMethod()
    {
		float[] fitnessArray = { 0.58f, 0.36f, 0.06f };

		for(int i = 0; i < 100; i++)
        {
            int index = RandomExtension.FitnessProportionateSelection(fitnessArray);

            if(index == 0)
            {
                Debug.Log("Weak Enemy");
            }
            else if(index == 1)
            {
                Debug.Log("Medium Enemy");
            }
            else if(index == 2)
            {
                Debug.Log("Hard Enemy");
            }
        }
	}

	[DisableInEditorMode]
	[Button("Third Demo Method", ButtonSizes.Small)]
	public void ThirdDemoMethod()
    {
		float duration = 0.3f;
		float strength = 0.25f;
		int vibrato = 15;
		float randomness = 90f;

		GameController.Instance.ShakeCamera(duration, strength, vibrato, randomness);
    }
    #endregion
}
