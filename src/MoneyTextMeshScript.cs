/*
 * Animates a spawned money label. It snaps to a fixed local position, then each frame rises 0.05
 * units and loses 0.05 alpha until one second of frame time has passed, and finally destroys its
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class MoneyTextMeshScript : MonoBehaviour {
  private TextMeshPro textMesh;
  // Use this for initialization
  void Start () {
    textMesh = GetComponent<TextMeshPro>();
    StartCoroutine(MoneyTextMeshAnim());
  }

  void OnDestroy()
  {
    StopAllCoroutines();
  }

  #region coroutine

  IEnumerator MoneyTextMeshAnim()
  {
    textMesh.transform.localPosition = new Vector3(0, 0.535f, 1.258f);
    Color mColor = textMesh.color;
    float startTime = 0f;
    while(startTime < 1f)
    {
      textMesh.transform.localPosition += new Vector3(0, 0.05f , 0);
      mColor.a -= 0.05f;
      textMesh.color = mColor;
      startTime += Time.deltaTime;
      yield return null;
    }
    Destroy(this.gameObject);
  }

  #endregion
}
