/*
 * Fits a fixed number of columns or rows into the rect, derives the other count from the child
 * count, and sets the inherited cell size so the grid fills the rect.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Layout/Auto Grid Layout Group", 152), ExecuteInEditMode]
public class AutoGridLayout : GridLayoutGroup
{
    [SerializeField]
    public bool m_IsColumn = false;

    [SerializeField]
    public int m_Column = 1;

    [SerializeField]
    public int m_Row = 1;



    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        float col = -1;
        float row = -1;
        if (m_IsColumn == true)
        {
            col = m_Column;
            if (col <= 0) col = 1;
            // Rows round up, e.g. 7 children in 3 columns give 3 rows; with no children, 1.
            row = Mathf.CeilToInt(transform.childCount / col);
            if (row <= 0) row = 1;
        }
        else
        {
            row = m_Row;
            if (row <= 0) row = 1;
            col = Mathf.CeilToInt(transform.childCount / row);
            if (col <= 0) col = 1;
        }


        float fitY = rectTransform.rect.height - ((row - 1) * spacing.y) - (padding.top + padding.bottom);

        float fitX = rectTransform.rect.width - ((col - 1) * spacing.x) - (padding.right + padding.left);

        // E.g. width 300, 3 columns, spacing 10, no padding: (300 - 20) / 3 ≈ 93.3.
        cellSize = new Vector2(fitX / col, fitY / row);
    }


}
