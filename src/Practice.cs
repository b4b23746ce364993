using UnityEngine;

public class Practice : MonoBehaviour
{
    const float SIZE_BOX = 120;
    public GameObject m_Selection;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PracticeClick(int num)
    {
        Debug.Log("num=" + num);
        // A 5-row grid of 120-unit cells from (-238, 76); num 7 gives column 1 and row 2, so
        // (-118, 316).
        m_Selection.transform.position = new Vector3(-238 + (num / 5) * SIZE_BOX, 76 + (num % 5) * SIZE_BOX, 0);
    }
}
