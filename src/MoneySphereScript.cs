/*
 * Pays out money while a layer-0 object stays inside this trigger. At most every 0.25 seconds it
 * spawns a money label, adds the amount to the player's level money and shows the near text for
 * 0.6 seconds; Update then hides that text.
 */
using UnityEngine;
using TMPro;

public class MoneySphereScript : MonoBehaviour {
  [SerializeField] private TextMeshPro moneyTextMeshPrefab;
  [SerializeField] private TextMeshPro nearTextMesh;
  [SerializeField] private PlayerRiderScript playerRiderScript;
  private float lastTime;
  private int currentLevel;
  private bool showNearText;
  private float showNearTextTime;

  void OnTriggerStay(Collider other)
  {
    // Layer 0 is Unity's built-in Default layer.
    if(other.gameObject.layer == 0)
    {
      // The level is read on first contact, and a stored 0 means it has not been read yet.
      if(currentLevel == 0)
      {
        currentLevel = WindGameManager.GetCurrentLevel();
      }
      if(Time.timeSinceLevelLoad - lastTime >= 0.25f)
      {
        showNearTextTime = 0.6f;
        showNearText = true;
        nearTextMesh.gameObject.SetActive(true);
        lastTime = Time.timeSinceLevelLoad;
        CreateMoneyMesh(currentLevel);
      }
    }
  }

  void Update()
  {
    if(showNearText)
    {
      showNearTextTime -= Time.deltaTime;
      if(showNearTextTime <= 0f)
      {
        showNearText = false;
        nearTextMesh.gameObject.SetActive(false);
      }
    }
  }

  public void CreateMoneyMesh(int level)
  {
    
    GameObject moneyTextMesh = Instantiate(moneyTextMeshPrefab.gameObject, transform);
    // At level 3 the amount is 30 to 32, since the int upper bound is excluded.
    int moneyCount = (level * 10) + Random.Range(0, level);
    moneyTextMesh.GetComponent<TextMeshPro>().text = string.Format("${0}", moneyCount);
    moneyTextMesh.SetActive(true);
    playerRiderScript.AddLevelMoney(moneyCount);
  }
}
