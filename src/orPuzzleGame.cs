/*
 * Runs a swap puzzle. Start checks its references and calls Init, which loads a texture, slices it
 * into an m_Height by m_Width grid of item sprites, records each item's solved local position and
 * then shuffles. SelectItem handles clicks: the first selects and shows m_Focus, a click on the
 * same item cancels, and a click on a different item swaps the two positions. Each action writes a
 * keyword to m_Out_Oper. The first time all items are back in place, m_Out_IsSucc gets "true".
 * Reset reloads the texture from the config object and starts over, and SetSpriteSet rebuilds the
 * grid with a given sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

namespace Origin
{
	public class orPuzzleGame : MonoBehaviour
	{

		/// <summary>
		/// keywords app to root node
		/// .1 m_Out_Oper
		/// </summary>
		private const string mKeyWord_SelectOne = "select_one";
		private const string mKeyWord_SelectCanceled = "select_canceled";
		private const string mKeyWord_Exchanged = "exchanged";

		public enum Mode
		{
			Playable,
			Demo
		}

		/// <summary>
		/// Demo skips all setup in Start, so mIsInited stays false and SelectItem and SetSpriteSet
		/// do nothing.
		/// </summary>
		public Mode m_Mode;
		public int m_Width = 1;
		public int m_Height = 1;
		public Vector3 m_ItemSpacing = new Vector3 (1.5f, 1.3f, 0);
		public string m______________________ = string.Empty;

		/// <summary>
		/// texture size is not the texture but the height is diff
		/// texturePath/m_SpriteSetTexturePath + texturName/m_SpriteSetTextureName
		/// textureSize/m_SpriteSetTextureSize
		/// </summary>
		public Vector2 m_SpriteSetTextureSize = new Vector2 (0f, 182f);
		public Sprite m_SpriteSetObj;
		public string m_SpriteSetTexturePath = "Sprites/MiniGame_Puzzle/";
		public string m_____________________ = string.Empty;

		/// <summary>
		/// gameobj
		/// </summary>
		public GameObject m_ItemTemplate;
		public Transform m_MatrixRoot;
		public GameObject m_Focus;
		public orVar m_Out_Oper;
		public orVar m_Out_IsSucc;

		private orVar mSpriteSetTextureNameVar;
		private struct ItemData
		{
			public GameObject mObj;
			public Vector3 mPos;
		}
		/// <summary>
		/// One entry per cell in row-major order, each holding the item and its solved local
		/// position used by CheckPuzzleRecover.
		/// </summary>
		private List<ItemData> mMatrixItems = new List<ItemData> ();
		private SpriteRenderer mSprite_Recover;
		private GameObject mCurSelItem;
		private bool mIsSucc = false;
		private bool mIsInited = false;

		void Start ()
		{
			// if avoid some error when you use orPuzzleGame in editor
			if (m_Mode == Mode.Demo) {
				return;
			}
			if (m_ItemTemplate == null) {
				Debug.LogError ("Error: orGame_Puzzle.m_ItemTemplate == null name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			if (m_Focus == null) {
				Debug.LogError ("Error: orGame_Puzzle.m_Focus == null name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			if (m_Width <= 0 || m_Height <= 0) {
				Debug.LogError ("Error: orGame_Puzzle. m_Width or m_Height is <= 0, name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			if (m_MatrixRoot == null) {
				Debug.LogError ("Error: orGame_Puzzle.m_MatrixRoot == null, name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			if (m_Out_Oper == null || m_Out_IsSucc == null) {
				Debug.LogError ("Error: orGame_Puzzle.m_Out_Oper or m_Out_IsSucc == null, name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			if (!Init ()) {
				Debug.LogError ("Error: orGame_Puzzle.Init() == false, name: " + this.transform.parent.name + "/" + this.name);
				return;
			}
			// Only set when every check and Init pass, and it gates SelectItem and SetSpriteSet.
			mIsInited = true;
		}

		/// <summary>
		/// Order matters here. InitSpriteSet must leave m_SpriteSetObj non-null before InitMatrix,
		/// which refuses to run otherwise, and shuffling needs the items that InitMatrix recorded.
		/// </summary>
		private bool Init (bool isReset = false) {
			if (!InitSpriteSet (isReset)) {
				Debug.LogError ("Error: orGame_Puzzle.InitMatrix().InitSpriteSet() == false, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}
			if (!InitMatrix (m_SpriteSetObj)) {
				Debug.LogError("Error: orGame_Puzzle.InitMatrix().SetSprite() == false, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}
			Disturb ();
			return true;
		}

		private bool InitSpriteSet (bool isReset) {
			// A sprite assigned in the Inspector is kept unless isReset forces a reload.
			if (m_SpriteSetObj == null || isReset) {
				GameObject go = GameObject.Find ("(SysCall)PuzzleGame_Config/var_SpriteSetTextureName");
				if (go != null)
				{
					mSpriteSetTextureNameVar = go.GetComponent<orVar>();
					if (mSpriteSetTextureNameVar == null)
					{
						Debug.LogError ("Error: orGame_Puzzle.m_SpriteSetNameVar == null, name: " + this.transform.parent.name + "/" + this.name);
						return false;
					}
					// An empty name is replaced with the scene name plus "_1" and written back
					// into the shared orVar, so later readers see that default too.
					if (mSpriteSetTextureNameVar.m_VarValue == string.Empty)
					{
						mSpriteSetTextureNameVar.m_VarValue = SceneManager.GetActiveScene().name + "_1";
						Debug.LogWarning("Warring: orGame_Puzzle.m_SpriteSetNameVar.m_VarValue == empty, set it to default: " + mSpriteSetTextureNameVar.m_VarValue + ", name: " + this.transform.parent.name + "/" + this.name);
					}
					if (!LoadSpriteSet(mSpriteSetTextureNameVar.m_VarValue))
					{
						Debug.LogError("Error: orGame_Puzzle.LoadSpriteSet(Application.loadedLevelName) == false, name: " + this.transform.parent.name + "/" + this.name);
						return false;
					}
				} else if (!LoadSpriteSet(SceneManager.GetActiveScene().name))
				{
					Debug.LogError("Error: orGame_Puzzle.LoadSpriteSet(Application.loadedLevelName) == false, levelName:" + SceneManager.GetActiveScene().name + " , name: " + this.transform.parent.name + "/" + this.name);
					return false;
				}
			} else {}
			return true;
		}

		/// <summary>
		/// load the texture at m_SpriteSetTexturePath + textureName and set m_SpriteSetObj from it
		/// </summary>
		/// <returns><c>true</c>, if sprite set was loaded, <c>false</c> otherwise.</returns>
		/// <param name="textureName">Texture name.</param>
		private bool LoadSpriteSet(string textureName){
			if (m_SpriteSetTexturePath.Length > 0)
			{
				// Appends the missing slash to the public field itself, so the path stays
				// corrected for later loads.
				if (m_SpriteSetTexturePath[m_SpriteSetTexturePath.Length-1].ToString() != "/")
				{
					m_SpriteSetTexturePath += "/";
				}
			}
			string path = m_SpriteSetTexturePath + textureName;
			Texture2D texture = Resources.Load(path) as Texture2D;
			if (texture != null) {
				Rect rect = new Rect (0f, 0f, texture.width, texture.height);
				// The sprite covers the whole texture with a centred pivot; InitMatrix later cuts
				// cell sprites from its texture.
				m_SpriteSetObj = Sprite.Create (texture, rect, new Vector2 (0.5f, 0.5f));
			} else {
				Debug.LogError("Error: orGame_Puzzle.InitSpriteSet().Resources.Load("+m_SpriteSetTexturePath+SceneManager.GetActiveScene().name+ ") failed, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}	
			return true;
		}

		void Disturb ()
		{
			// A single cell cannot be shuffled, so it is left solved.
			if (m_Width * m_Height > 1) {
				int loopRec = 10;
				while (true) {
					DisturbMatrix ();
					// 如果成功則false 失敗重來
					if (CheckPuzzleRecover() == true) {
						loopRec--;
						if (loopRec <= 0) {
							// maybe bug recover
							break;
						}
						continue;
					}
					break;
				}
			}
		}

		public void Reset () {
			// isReset makes InitSpriteSet read the config name again instead of keeping the
			// current sprite.
			if (!Init (true)) {
				Debug.LogError ("Error: orGame_Puzzle.Reset().Init() == false, name: " + this.transform.parent.name + "/" + this.name);
				return;
			}

			// 显示拼图
			m_MatrixRoot.gameObject.SetActive (true);
			// 重置还原图
			SpriteRenderer sr = mSprite_Recover.GetComponent<SpriteRenderer>();
			Color color = sr.color;
			// Alpha 0 hides the solved image, and clearing mIsSucc lets a new success be reported
			// again.
			color.a = 0;
			sr.color = color;

			mIsSucc = false;
		}

		/// <summary>
		/// call update sprite after load scene
		/// </summary>
		/// <returns><c>true</c>, if sprite set was set, <c>false</c> otherwise.</returns>
		/// <param name="sp">Sp.</param>
		public bool SetSpriteSet (Sprite sp)
		{
			// Needs a finished Start, because InitMatrix checks the current m_SpriteSetObj before
			// it replaces it with sp.
			if (!mIsInited)
			{
				Debug.LogError("Error: orGame_Puzzle.SetSpriteSet().mIsInited == false, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}
			if (!InitMatrix (sp)) {
				return false;
			}
			Disturb ();
			return true;
		}

		private bool InitMatrix (Sprite sp)
		{
			// 没有m_SpriteSet则直接退出
			if (sp == false) {
				Debug.LogError ("Error: orGame_Puzzle.InitSpriteSet(sp == null), name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}

			// 这里一定要先指定m_SpriteSet，否则在响应start时有可能拿到m_SpriteSet为空值
			if (m_SpriteSetObj == null) {
				Debug.LogError ("Error: orGame_Puzzle.InitSpriteSet().m_SpriteSet == null name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}

			// 更新reocver精灵图
			var recOrigNode = this.transform.FindChild("UIPannel/Grids/Sprite_Recover");
			if (recOrigNode == null) {
				Debug.LogError ("Error: orGame_Puzzle.InitSpriteSet().can't find child name[UIPannel/Grids/Sprite_Recover] == null, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}
			mSprite_Recover = recOrigNode.GetComponent<SpriteRenderer>();
			if (mSprite_Recover == null) {
				Debug.LogError ("Error: orGame_Puzzle.InitSpriteSet(). mSprite_Recover == null, name: " + this.transform.parent.name + "/" + this.name);
				return false;
			}

			m_SpriteSetObj = sp;
			mSprite_Recover.sprite = sp;

			// 清空拼图数据
			mMatrixItems.Clear ();

			// 设置每个节点的精灵图
			for (int matrix_row = 0; matrix_row < m_Height; ++matrix_row) {
				for (int matrix_col = 0; matrix_col < m_Width; ++matrix_col) {
					// 先根据matrix的行列数来初始化item
					string itemName = matrix_row + "_" + matrix_col;
					GameObject item = null;
					var childNode = this.m_MatrixRoot.FindChild(itemName);
					if (childNode != null) {
						item = childNode.gameObject;
					} else {
						item = Instantiate (m_ItemTemplate);
					}

					item.name = itemName;
					// 设置位置
					item.transform.parent = m_MatrixRoot;
					// Row 1, column 2 with the default spacing (1.5, 1.3, 0) lands at (3.0, -1.3,
					// 0); rows go down.
					item.transform.localPosition = new Vector3 (m_ItemSpacing.x * matrix_col, -1.0F * m_ItemSpacing.y * matrix_row, m_ItemSpacing.z);
					// The scale is copied from the template, so reused items match new clones.
					item.transform.localScale = m_ItemTemplate.transform.localScale;

					// 设置精灵图
					var itemSprObj = item.transform.FindChild ("itemSprite");
					SpriteRenderer textureComp = itemSprObj.GetComponent<SpriteRenderer>();
					if (textureComp == null) {
						Debug.LogError ("Error: orGame_Puzzle.can't find [SpriteRenderer] at " + itemName + ", name: " + this.transform.parent.name + "/" + this.name);
						return false;
					}

					// change sprite neead recalc the sprite region
					float textureHeight = m_SpriteSetObj.texture.height;
					textureHeight -= m_SpriteSetTextureSize.y;

					// set rect region
					Rect rect = new Rect(m_SpriteSetObj.texture.width / m_Width * matrix_col	/*x*/, textureHeight / m_Height * (m_Height-1 - matrix_row) /*y*/, m_SpriteSetObj.texture.width / m_Width, textureHeight / m_Height );
					textureComp.sprite = Sprite.Create(m_SpriteSetObj.texture, rect, new Vector2(0.5F, 0.5F));
					textureComp.transform.localPosition = Vector3.zero;

					// 添加item数据
					ItemData data = new ItemData();
					data.mObj = item;
					// Stored after the grid position is set and before any shuffle, so this is the
					// solved spot for the cell.
					data.mPos = item.transform.localPosition;
					mMatrixItems.Add(data);
				}
			}
			return true;
		}

		/// <summary>
		/// 用户点击了某个拼图块
		/// </summary>
		/// <param name="item">被选中的拼图</param>
		public void SelectItem(GameObject item) {
			if (!mIsInited || item == null)
			{
				return;
			}

			// Clicking the selected item again cancels the selection instead of swapping it with
			// itself.
			if (mCurSelItem != null && mCurSelItem == item) {
				SetCurSelEmpty ();
				m_Out_Oper.SetValueWithEEX(mKeyWord_SelectCanceled);
				return;
			}

			if (mCurSelItem == null) {
				mCurSelItem = item;
				m_Focus.transform.position = mCurSelItem.transform.position;
				m_Focus.SetActive (true);
				m_Out_Oper.SetValueWithEEX(mKeyWord_SelectOne);
				return;
			}

			// exchange
			Vector3 pos = mCurSelItem.transform.position;
			mCurSelItem.transform.position = item.transform.position;
			item.transform.position = pos;
			m_Out_Oper.SetValueWithEEX(mKeyWord_Exchanged);

			// mIsSucc latches, so m_Out_IsSucc is only written on the first solve after Init or
			// Reset.
			if (mIsSucc == false && CheckPuzzleRecover ()) {
				mIsSucc = true;
				m_Out_IsSucc.SetValueWithEEX("true");
			}

			SetCurSelEmpty ();
		}

		/// <summary>
		/// 检查是否已经完成拼图
		/// </summary>
		/// <returns><c>true</c> 是，<c>false</c> 否.</returns>
		private bool CheckPuzzleRecover() {
			for (int i = 0; i < mMatrixItems.Count; ++i) {
				// Items count as in place within 0.01 of their recorded local position. An empty
				// list counts as solved.
				if (Vector3.Distance(mMatrixItems[i].mObj.transform.localPosition, mMatrixItems[i].mPos) >= 0.01F) {
					return false;
				}
			}
			return true;
		}

		private void SetCurSelEmpty() {
			m_Focus.SetActive (false);
			mCurSelItem = null;
		}
		
		/// <summary>
		/// 打乱拼图
		/// </summary>
		private void DisturbMatrix() {
			for (int i = 0; i < mMatrixItems.Count; ++i) {
				// The upper bound of Random.Range for ints is exclusive, so every index is a valid
				// pick, including i itself, which leaves that item where it is.
				int rndIndex = UnityEngine.Random.Range (0, mMatrixItems.Count);
				Vector3 rndVec = mMatrixItems[i].mObj.transform.position;
				mMatrixItems[i].mObj.transform.position = mMatrixItems[rndIndex].mObj.transform.position;
				mMatrixItems[rndIndex].mObj.transform.position = rndVec;
			}
		}
	}
}
