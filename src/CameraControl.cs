/*
 * Moves the camera around a focus transform, which is either the planet or a selected character,
 * and fills the UI texts and background from the focused Character. ToPlanet, ToCharacter,
 * NextCharacter and PrevCharacter each set target and the UI. LateUpdate then reads target every
 * frame to ease the look point, zoom, orbit and clamp the distance. curCharacter indexes
 * Character.allCharacters and is shared by the switching methods, so stepping continues from
 * whichever character was chosen last.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour {


    public Transform planet;
    public Transform target;

    /// <summary>
    /// Set in Awake so that Character.OnMouseDown can reach this camera.
    /// </summary>
    public static CameraControl instance;

    Vector3 lookPos;
    Vector3 upVec;

    public Text name;
    public Text student;
    public Text description;

    public Image background;

    public GameObject[] characterUI;

    Transform dummy;
    Vector3 vel;

    /// <summary>
    /// A value of -1 means no character has been chosen yet, so the first NextCharacter lands on
    /// index 0.
    /// </summary>
    int curCharacter = -1;

    private void Awake() {
        instance = this;
    }


    // Use this for initialization
    void Start () {
        ToPlanet();
        target = planet;
        // Seeds the eased look point at the target so the first frames do not swing in from the
        // origin.
        lookPos = target.position;
        dummy = new GameObject().transform;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void LateUpdate() {
        // Eases toward the target instead of snapping; at 60 fps, t is about 0.17, so each frame
        // closes about a sixth of the remaining gap.
        lookPos = Vector3.Lerp(lookPos, target.position, Time.deltaTime * 10);
        upVec = Vector3.Slerp(upVec, (target == planet) ? Vector3.up : target.up,
            Time.deltaTime * 1);
        transform.position += transform.forward * 
            Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 50.0f;

        Vector3 offset = transform.position - target.position;
        // Strips the offset's component along upVec, which keeps the camera level with the target
        // relative to that up direction.
        Vector3 levelOffset = Vector3.ProjectOnPlane(offset, upVec);
        transform.position = target.position + levelOffset;


        if (Input.GetKey(KeyCode.Mouse1)) {
            transform.RotateAround(target.position, (target == planet) ? Vector3.up : target.up,
                Time.deltaTime * 60.0f * Input.GetAxis("Mouse X"));
        }

        float dist = Vector3.Distance(transform.position, target.position);

        // Keeps the orbit radius between 6 and 20 units; for example, a scroll that leaves the
        // camera 4 units away moves it back to 6 along the same direction.
        if (dist < 6.0f) {
            Vector3 orbitOffset = transform.position - target.position;
            transform.position = target.position + orbitOffset.normalized * 6.0f;
        } else if (dist > 20.0f) {
            Vector3 orbitOffset = transform.position - target.position;
            transform.position = target.position + orbitOffset.normalized * 20.0f;
        }

        

        dummy.position = transform.position;
        if (target == planet) {
            transform.LookAt(lookPos, Vector3.up);
        }
        else {
            transform.LookAt(lookPos, target.up);
        }
    }

    public void NextCharacter() {
        curCharacter++;
        // Wraps past the last entry, so with 3 characters index 2 steps to 0. At least one
        // Character must be registered, or the indexing below throws.
        if (curCharacter == Character.allCharacters.Count) {
            curCharacter = 0;
        }

        target = Character.allCharacters[curCharacter].target;
        Character character = Character.allCharacters[curCharacter];
        name.text = character.name;
        student.text = character.student;
        description.text = character.description;
        background.sprite = character.bgImage;
        background.color = Color.white;

    }

    public void PrevCharacter() {
        curCharacter--;
        // From -1 or 0 this wraps to the last index. Unlike ToCharacter, neither stepping method
        // changes the visibility of characterUI.
        if (curCharacter < 0) {
            curCharacter = Character.allCharacters.Count - 1;
        }

        target = Character.allCharacters[curCharacter].target;
        Character character = Character.allCharacters[curCharacter];
        name.text = character.name;
        student.text = character.student;
        description.text = character.description;
        background.sprite = character.bgImage;
        background.color = Color.white;
    }

    public void ToPlanet() {
        target = planet;
        foreach (GameObject go in characterUI) {
            go.SetActive(false);
        }

        name.text = description.text = student.text = string.Empty;
        background.color = Color.clear;
    }

    public void ToCharacter(Character aCharacter) {
        // IndexOf returns -1 for a Character that is not in the list, and the indexing on the next
        // line then throws; every enabled Character is in the list.
        curCharacter = Character.allCharacters.IndexOf(aCharacter);
        target = Character.allCharacters[curCharacter].target;
        
        foreach (GameObject go in characterUI) {
            go.SetActive(true);
        }
        name.text = aCharacter.name;
        student.text = aCharacter.student;
        description.text = aCharacter.description;
        background.sprite = aCharacter.bgImage;
        background.color = Color.white;
    }
}
