/*
 * Sets the x target of a TweenPosition from the number of inventory items under the ItemGrid
 * object. GetCurrentItemCount counts the items and picks one row for one to four items or two rows
 * for five or more. SetTweenPosition then copies the matching configured x value into the tween's
 * end position.
 */
using UnityEngine;

public class SetInventorySlideSize : MonoBehaviour
{
  public enum RowSizes { one, two, fullscreen };
  public RowSizes rowSizes;

  private TweenPosition tweenPosition;

  public float oneRow;
  public float twoRows;
  public float fullscreen;

  public InventoryGUIItem[] CurrentItems;

  public int numberOfItems;


  // Use this for initialization
  void Start ()
  {
    CurrentItems = GameObject.Find("ItemGrid").GetComponentsInChildren<InventoryGUIItem>();
    tweenPosition = gameObject.GetComponent<TweenPosition>();
    SetTweenPosition();
	}

  // Update is called once per frame
  void Update ()
  {
	}

  public void GetCurrentItemCount()
  {
    CurrentItems = GameObject.Find("ItemGrid").GetComponentsInChildren<InventoryGUIItem>();

    numberOfItems = CurrentItems.Length;
    // With zero items neither branch runs, so rowSizes and the tween target keep their last
    // values; for example, 3 items give one row and 7 give two.
    if (numberOfItems > 0 && numberOfItems <= 4)
    {
      rowSizes = RowSizes.one;
      SetTweenPosition();
    }
    numberOfItems = CurrentItems.Length;
    if (numberOfItems > 4)
    {
      rowSizes = RowSizes.two;
      SetTweenPosition();
    }
  }

  public void SetTweenPosition()
  {
    // The count logic never picks fullscreen, so it applies only when rowSizes is set in the
    // inspector or from outside this class.
    if (rowSizes == RowSizes.one)
    {
      Debug.Log("1 row");
      tweenPosition.to.x = oneRow;
    }
    if (rowSizes == RowSizes.two)
    {
      Debug.Log("1 row");
      tweenPosition.to.x = twoRows;
    }
    if (rowSizes == RowSizes.fullscreen)
    {
      Debug.Log("1 row");
      tweenPosition.to.x = fullscreen;
    }
  }
}
