/*
 * Maps paint indices to cells of a texture atlas and keeps a row of toggles in step with the
 * chosen index. Init ties each toggle to its index and shows each cell in that toggle's RawImage.
 * UpdatePaintTexture swaps the atlas and recomputes every preview. Face UVs come from the active
 * index, rotated in quarter turns. Cell positions depend on the current texture's size, falling
 * back to a square default size while no texture is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    // Lists the paints of the theme's texture atlas (cells of m_GridPixelSize) as TG_GridPaint toggles
    // and gives the UVs of the chosen one to the grid.
    public class TG_GridPaintTextureSelector : MonoBehaviour
    {
        public enum PaintType
        {
            SIDE,
            TOP
        }

        [SerializeField] private PaintType m_PaintType = PaintType.TOP;
        [SerializeField] private GameObject m_SelectorHolder = null;
        [SerializeField] private ToggleGroup m_ToggleGroup = null;
        [SerializeField] private List<TG_GridPaint> m_GridPaintList = new List<TG_GridPaint>();

        [Header("Texture Atlas")]
        [SerializeField] private Texture m_PaintTexture = null;
        /// <summary>
        /// The edge length of one atlas cell in pixels, used for both width and height.
        /// </summary>
        [SerializeField] private int m_GridPixelSize = 64;
        [SerializeField] private int m_DefaultTextureSize = 512;     // used while no atlas is set
        [SerializeField] private int m_FirstAtlasCellIndex = 0;      // atlas cell of paint index 0

        /// <summary>
        /// Changed only by the toggle listeners; it starts at 0, so the first toggle starts on.
        /// </summary>
        private int m_ActiveGridPaintIndex = 0;

        public void Init()
        {
            for (int i = 0; i < m_GridPaintList.Count; i++)
            {
                // Copied to a local so each lambda captures its own index rather than the shared
                // loop variable.
                int paintIndex = i;
                Toggle toggle = m_GridPaintList[i].Toggle;

                // Without a group, several toggles can be on at once; the active index is then
                // whichever toggle was switched on last, because switching one off never changes
                // it.
                if (m_ToggleGroup) toggle.group = m_ToggleGroup;
                // isOn is set before the listener is added, so no callback fires during Init.
                toggle.isOn = (i == m_ActiveGridPaintIndex);
                toggle.onValueChanged.AddListener((bool isOn) =>
                {
                    if (isOn) m_ActiveGridPaintIndex = paintIndex;
                });
            }

            // Fills every preview's texture and cell rectangle.
            UpdatePaintTexture(m_PaintTexture);
        }

        public void ShowTextureSelector()
        {
            m_SelectorHolder.SetActive(true);
        }

        public void HideTextureSelector()
        {
            m_SelectorHolder.SetActive(false);
        }

        public PaintType GetPaintType()
        {
            return m_PaintType;
        }

        public int GetActiveGridPaintIndex()
        {
            return m_ActiveGridPaintIndex;
        }

        public Vector2[] GetSelectedTextureUVCoord(int rotation)
        {
            return GetTextureUVCoords(m_ActiveGridPaintIndex, rotation);
        }

        // 4 UVs in the order of a face's vertices: (min,min) (min,max) (max,max) (max,min), shifted by a quarter turn per rotation
        public Vector2[] GetTextureUVCoords(int paintIndex, int rotation)
        {
            Rect uvRect = GetPaintUVRect(paintIndex);
            Vector2[] corners = new Vector2[] {
                new Vector2(uvRect.xMin, uvRect.yMin),
                new Vector2(uvRect.xMin, uvRect.yMax),
                new Vector2(uvRect.xMax, uvRect.yMax),
                new Vector2(uvRect.xMax, uvRect.yMin)
            };

            // The double modulo keeps the shift in 0..3 for negative rotations. For example, -1
            // gives ((-1 % 4) + 4) % 4 = 3, the same as rotation 3.
            int shift = ((rotation % 4) + 4) % 4;
            Vector2[] uvCoords = new Vector2[4];
            for (int i = 0; i < 4; i++)
            {
                // For example, shift 1 gives (min,max), (max,max), (max,min), (min,min).
                uvCoords[i] = corners[(i + shift) % 4];
            }

            return uvCoords;
        }

        // from UV (0-1) to pixel coordinate on the texture atlas
        public Vector2 ConvertUVtoTextureCoord(Vector2 uv)
        {
            Vector2 textureSize = GetTextureSize();
            // Rounds to whole pixels. For example, uv (0.125, 0.5) on a 512 texture gives (64,
            // 256).
            return new Vector2(Mathf.Round(uv.x * textureSize.x), Mathf.Round(uv.y * textureSize.y));
        }

        public void UpdatePaintTexture(Texture texture)
        {
            m_PaintTexture = texture;

            for (int i = 0; i < m_GridPaintList.Count; i++)
            {
                RawImage rawImage = m_GridPaintList[i].RawImage;
                rawImage.texture = texture;
                rawImage.uvRect = GetPaintUVRect(i);
            }
        }

        private Vector2 GetTextureSize()
        {
            // The size check keeps the divisions in GetPaintUVRect away from zero.
            if (m_PaintTexture != null && m_PaintTexture.width > 0 && m_PaintTexture.height > 0)
            {
                return new Vector2(m_PaintTexture.width, m_PaintTexture.height);
            }

            return new Vector2(m_DefaultTextureSize, m_DefaultTextureSize);
        }

        // atlas cells are counted from the top left, row by row
        private Rect GetPaintUVRect(int paintIndex)
        {
            Vector2 textureSize = GetTextureSize();
            // Integer division drops any partial column, so a 500-pixel width with 64-pixel cells
            // gives 7 columns. The minimum of 1 keeps the modulo and division below valid when the
            // texture is narrower than one cell.
            int columnCount = Mathf.Max(1, (int)textureSize.x / m_GridPixelSize);
            // Negative paint indices are clamped to 0 before the offset is added.
            int cellIndex = m_FirstAtlasCellIndex + Mathf.Max(paintIndex, 0);

            float cellWidth = m_GridPixelSize / textureSize.x;
            float cellHeight = m_GridPixelSize / textureSize.y;
            float x = (cellIndex % columnCount) * cellWidth;
            // UV y grows upward, so row r's bottom edge sits at 1 - (r + 1) * cellHeight. Worked
            // example: a 512 atlas with 64-pixel cells has 8 columns and a cell size of 0.125.
            // Paint index 9 with no offset lands in column 1, row 1, giving the Rect (0.125, 0.75,
            // 0.125, 0.125).
            float y = 1f - ((cellIndex / columnCount) + 1) * cellHeight;

            return new Rect(x, y, cellWidth, cellHeight);
        }
    }
}
