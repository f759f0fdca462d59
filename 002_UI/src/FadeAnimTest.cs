/*
 * A debug tool that draws one 100-pixel-wide button per animation name along the top of the
 * screen. Clicking a button cross-fades the attached Animation to that clip and records it in
 * curanim.
 */
using UnityEngine;

public class FadeAnimTest : MonoBehaviour
{
    public string[] animNames = new string[]
                                    {
                                        "chuchang",
                                        "idle",
                                        "run",
                                        "behit",
                                        "debuff",
                                        "win",
                                        "attack",
                                        "spell01",
                                        "spell02",
                                        "death"
                                    };

    // Use this for initialization
    void Start()
    {
        curanim = "idle";
    }

    public string curanim;

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        for (int i = 0; i < animNames.Length; i++)
        {
            var name = animNames[i];
            // Button i starts at x = i*100, so the tenth default name, death, spans 900 to 1000
            // pixels on the same row.
            var rect = new Rect(i*100, 0, 100, 100);


            if (GUI.Button(rect, name))
            {
                GetComponent<Animation>().CrossFade(name);
                curanim = name;
            }
        }
    }
}
