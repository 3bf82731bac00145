/*
 * Turns a list of drawn 2D points into an ink stroke that is both a Unity mesh and a Farseer
 * physics body, and runs its lifetime, fade-out and erasing. Start gathers components and the ink
 * system, and it must pass every check before Init accepts points. Init validates type and width,
 * then _BuildInk thins the points, centres the object on their bounding box and builds one quad
 * per segment. Those quads go to _UpdateMesh for display and to _UpdateCollidePolygon for
 * fixtures. Activate switches renderer and body together, and when switching off it wipes fixtures
 * and mesh through Clear. Update counts down and fades active ink, while Kill sprays erase
 * particles along the fixtures before deactivating.
 */
using UnityEngine;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;//刚体类
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace Origin{
public class Ink : MonoBehaviour 
{
	//width=0.25f
	public const float mLineStepDist = 0.25f;

	//贴图UV缩放系数，请设置成1
	protected const float mUVScale = 1;

	 //画的墨水生命周期，分类：
	//0[永久]画的墨水永久保存
	//大于0的值[生命周期]画的墨水经过m_LifeTime后自动消失，单位秒
	[HideInInspector] 
	public float m_LifeTime;
	// 带有生存期的画的墨水，完全消失之前，透明度（fadeoutStartAlpha - fadeoutEndAlpha）阶段, 从m_LifeTime为m_StartFadeoutTime开始
	public float m_StartFadeoutTime; 
	public float m_FadeoutStartAlpha = 1.0f; //透明度开始值
	public float m_FadeoutEndAlpha;   //带有生存期的画的墨水，完全消失时的透明度

	/// <summary>
	/// Each entry is instantiated once per 0.4-unit step in Kill; an empty array spawns nothing.
	/// </summary>
	public ParticleSystem[] m_Particles_Ereased = null; //墨水被擦除时的粒子特效

	/// <summary>
	/// Set by Activate; Update counts lifetime down only while this is true.
	/// </summary>
	private bool mIsInkEanble = false; //是否激活
	private float mLifeTimeCount = 0; //墨水存活计数器
	private Color mFadeoutColor = new Color(); //临时
	private GameObject mBaseNode = null;//默认外观节点
	private InkComponent mInkSys = null;

	/// <summary>
	/// Set only when every check in Start passes; until then Init returns false without touching
	/// anything.
	/// </summary>
	private bool mIsInited = false;
	/// <summary>
	/// Applied as the offset on each side of the centre line, so the stroke is twice this wide;
	/// also the radius of the round joints.
	/// </summary>
	protected float mLineWidth = 0.2f; //墨水宽度，该宽度用在碰撞和显示
	private float mInkLength = 0;   //墨水长度
	/// <summary>
	/// Stays NUM, which Init rejects as a type, until an Init call succeeds.
	/// </summary>
	private InkType mType = InkType.NUM;//墨水类型

	private FarseerPhysics.Dynamics.Body mBody = null;                  // The rigid body attached to this game obj

	private Mesh mMeshBase = null;    //负责显示的MESH

	/// <summary>
	/// One segment of the thinned centre line in local coordinates; mVec is its unit normal, used
	/// to offset both sides.
	/// </summary>
	public struct CutBone
	{
		public Vector2 mStartPos;
		public Vector2 mEndPos;
		public Vector2 mVec;
	}

	private FSShapeComponent mDefaultShape = null; //负责碰撞的形状节点，有padding

	private FSCollisionGroup mFSCollisionGroup = null;   //碰撞分组
	private FSCollisionGroup mInkCollisionGroup = null;  //墨水碰撞设置的分组

	void Awake()
	{
		//画的墨水的外观节点
		mBaseNode = transform.FindChild("base").gameObject;
		mFadeoutColor =mBaseNode.GetComponent<Renderer>().material.color;
		mLifeTimeCount = m_LifeTime;
	}

	/// <summary>
	/// Also restarts the countdown, so a call mid-life gives the ink the full new time.
	/// </summary>
	public void SetLifeTime(float time)
	{
		m_LifeTime = time;
		mLifeTimeCount = time;
	}

	void Start() 
	{
		// Each failed check below logs and returns early, leaving mIsInited false.
		if(m_LifeTime<0||m_StartFadeoutTime<0||m_LifeTime < m_StartFadeoutTime)
		{
			Debug.LogError("Error: Ink.m_LifeTime<0 or m_StartFadeoutTime < 0 or m_LifeTime < m_StartFadeoutTime, name:  " + transform.parent.name+"/"+this.name);
			return;
		}
		if(m_FadeoutStartAlpha < 0 || m_FadeoutEndAlpha < 0)
		{
			Debug.LogError("Error: Ink.m_FadeoutStartAlpha or  m_FadeoutEndAlpha < 0, name:  " + transform.parent.name+"/"+this.name);
			return;
		}

		mInkSys = (UnityEngine.Object.FindObjectOfType(typeof(orGameObjRef)) as	orGameObjRef).GetInkSystem();

		FSShapeComponent shapeCom = this.GetComponent<FSShapeComponent>();
		if(null == shapeCom)
		{
			Debug.LogError("Error: Ink.Start(): GetComponent<FSShapeComponent>() == null");
			return;
		}	
		mInkCollisionGroup = shapeCom.CollisionGroup;
		if(null == mInkCollisionGroup)
		{
			Debug.LogError("Error: Ink.Start(): mInkCollisionGroup == null");
			return;
		}

		FSBodyComponent physicsCom = this.GetComponent<FSBodyComponent>();
		if(null != physicsCom)
		{
			mBody = physicsCom.PhysicsBody;
		}
		else
		{
			Debug.LogError("Error: Ink.Init(). mBody == null");
			return;
		}

		Transform tmpNode = transform.GetChild(0);
		if(null == tmpNode )
		{
			Debug.LogError("Error: Ink.Start().baseObj(child(0)) == null, name: " + transform.parent.name+"/"+this.name);
			return ;
		}

		mMeshBase = tmpNode.GetComponent<MeshFilter>().mesh;
		if(null == mMeshBase)
		{
			Debug.LogError("Error: Ink.Start().m_MeshBase == null, name: " + transform.parent.name+"/"+this.name);
			return ;
		}

		mDefaultShape = this.GetComponent<FSShapeComponent>();
		if(null == mDefaultShape)
		{
			Debug.LogError("Error: Ink.Start().mDefaultShape == null, name: " + transform.parent.name+"/"+this.name);
			return ;
		}

		mFSCollisionGroup = this.GetComponent<FSShapeComponent>().CollisionGroup;
		if(null == mFSCollisionGroup)
		{
			Debug.LogError("Error: Ink.Start().mFSCollisionGroup == null, name: " + transform.parent.name+"/"+this.name);
			return ;
		}

		// Ink starts hidden, with its body disabled and its fixtures and mesh cleared, until
		// Activate(true) is called.
		Activate(false);

		mIsInited = true;
	}


	void Update () 
	{
		//生存期运行信息
		if(m_LifeTime > 0.0f)
		{
			// Inactive ink keeps its counter frozen; Activate resets it to m_LifeTime whether
			// switching on or off.
			if(false != mIsInkEanble)
			{
				mLifeTimeCount-= Time.deltaTime;
				// At zero the ink system removes the object; before that, fading begins once
				// m_StartFadeoutTime seconds have passed, e.g. life 8 and fade start 5 start
				// fading with 3 seconds left.
				if(mLifeTimeCount<=0)
				{
					//生命周期已经结束，自动销毁该墨水
					mInkSys.KillInkObj(this.gameObject, true);
				}
				//判断是否进行退出活动
				else if(mLifeTimeCount <= m_LifeTime - m_StartFadeoutTime)
				{
					//计算相对半透明比率
					float ratio = mLifeTimeCount/(m_LifeTime - m_StartFadeoutTime);
					// The ratio falls from 1 to 0 across the fade window, so alpha goes from
					// m_FadeoutStartAlpha down to m_FadeoutEndAlpha. For
					// example, with life 10, fade start 6 and 2 seconds left, the window is 4 and
					// the ratio is 0.5. Only r, g and b are written here; alpha keeps the value
					// set in Activate.
					float alpha = ratio*(m_FadeoutStartAlpha - m_FadeoutEndAlpha) + m_FadeoutEndAlpha;
					mFadeoutColor=mBaseNode.GetComponent<Renderer>().material.color;
					mFadeoutColor.r = alpha;
					mFadeoutColor.g = alpha;
					mFadeoutColor.b = alpha;
					mBaseNode.GetComponent<Renderer>().material.color = mFadeoutColor;
				}
			}
		}
	}//Update


	public float GetInkLength()
	{
		return mInkLength;
	}//GetInkLength

	public InkType GetInkType()
	{
		return mType;
	}//GetInkType

	
	//描述: 擦除墨水，沿碰撞多边形生成擦除粒子特效，然后禁用墨水
	//参数: 
	//返回值: 无
	public void Kill()
	{
		//累计距离
		float DistSum = 0.0f;
		// Each fixture is one segment quad; vertices 0 and 2 are opposite corners, so their
		// distance is the quad's diagonal, added to a running total.
		for(int i = 0; i < mBody.FixtureList.Count; i++)	
		{
			if(mBody.FixtureList[i].Shape.ShapeType != ShapeType.Polygon)
			{
				Debug.LogError("Error: Ink.Kill().mBody.FixtureList[i].Shape.GetType() != ShapeType.Polygon, name:  " + transform.parent.name+"/"+this.name);
				continue;
			}

			FarseerPhysics.Collision.Shapes.PolygonShape shape = ((FarseerPhysics.Collision.Shapes.PolygonShape)(mBody.FixtureList[i].Shape));
			Vector3 pos1 = new Vector3(shape.Vertices[0].X,shape.Vertices[0].Y,0);
			Vector3 pos2 = new Vector3(shape.Vertices[2].X,shape.Vertices[2].Y,0);
			DistSum += Vector3.Distance(pos1,pos2);
			// Particles appear only once the total reaches 0.4, then every 0.4 along the current
			// diagonal from vertex 0 up to the total, after which the total restarts. E.g.
			// diagonals 0.3 then 0.3: the second brings it to 0.6 and spawns at 0 and 0.4.
			if(DistSum >= 0.4f)
			{
				Vector3 dir = ((pos2 - pos1).normalized);		
				float dist = 0.0f;			
				while(true)
				{
					for(int p = 0; p < m_Particles_Ereased.Length; p++)
					{
						ParticleSystem Particle = GameObject.Instantiate(m_Particles_Ereased[p]) as ParticleSystem;
						if(Particle != null)
						{
							Particle.randomSeed = (uint)((Random.Range(0.0f,100000.0f)));
							Particle.startSize = (Random.Range(1.0f,2.0f));
							Particle.startLifetime = (Random.Range(0.3f,0.8f));
							Particle.startRotation = (Random.Range(0.0f,360.0f));
							// Fixture vertices are body-local, so TransformPoint moves the step
							// position into world space.
							Particle.transform.position = this.transform.TransformPoint(pos1 + dir*dist);
							Particle.gameObject.SetActive(true);
						}
					}
					dist += 0.4f;
					if(dist > DistSum)
						break;
				};
				
				DistSum = 0;
			}
							
		}//for(int i = 0; i < mBody.FixtureList.Count; i++)	
		
		// Must come after the loop, since Activate(false) destroys the fixtures the particle
		// positions are read from.
		Activate(false);
		
	}//Kill

	//描述: 激活整条墨水，对颜色，存活信息，碰撞信息进行清空重置
	//参数:     bool b   [IN] 激活或禁止整条墨水
	//返回值: 无
	public void Activate(bool b)
	{
		//隐藏默认外观
		mIsInkEanble = b;
		mBaseNode.GetComponent<Renderer>().enabled = b;
		// All four channels go back to the start alpha, undoing any fade applied by Update.
		mFadeoutColor.a = m_FadeoutStartAlpha;
		mFadeoutColor.r = m_FadeoutStartAlpha;
		mFadeoutColor.g = m_FadeoutStartAlpha;
		mFadeoutColor.b = m_FadeoutStartAlpha;
		mBaseNode.GetComponent<Renderer>().material.color = mFadeoutColor;

		//重置存活时间
		mLifeTimeCount = m_LifeTime;

		if(null != mBody)
		{
			//恢复初始碰撞行为
			mBody.Enabled = b;
			// Deactivating destroys fixtures and mesh through Clear, so the ink has no shape until
			// Init runs again, and parks the body asleep at the origin with zero rotation.
			if(!b)
			{
				//重置碰撞信息
				Clear();

				//重置物理刚体位置旋转
				mBody.Awake = false;
				mBody.Rotation = 0;
				mBody.Position = new Microsoft.Xna.Framework.FVector2(0,0);
			}
		}
		
	}	

	//描述: 醒目标物理刚体，当初始没有完成碰撞的时候，墨水处于失活状态，需要该函数激活
	//参数: 
	//返回值: 
	public void AwakeBody()
	{
		if(null ==  mBody)
			return;
		
		mBody.Awake = true;
		
	}


	//描述: 清理碰撞数据，底层fixture销毁和渲染mesh清空
	//参数: 
	//返回值: 
	private void Clear()
	{
		//清理底层碰撞数据
		if(null != mBody)
		{
			// Relies on DestroyFixture shrinking FixtureList; taking index 0 each time empties it.
			while(mBody.FixtureList.Count > 0)
			{
				 mBody.DestroyFixture(mBody.FixtureList[0]);
			}
		}

		//清空网格数据
		if(null != mMeshBase)
		{
			mMeshBase.Clear();
		}
	}//Clear


	//描述: 初始化墨水生成，从输入的点中得到碰撞和sprite三角形，初始三角形，构造主体
	//参数: 
	//返回值:  false: 创建失败 	
	public bool Init(List<Vector2> linePoints, InkType type, float inkLength, float lineWidth)
	{
		// Clear runs before validation, so a rejected type or width still leaves the ink empty.
		if(false == mIsInited)
		{
			return false;
		}

		//清空碰撞和网格数据
		Clear();

		//2. 墨水类型有效性判断
		if(type < 0 || type >= InkType.NUM)
		{
			return false;
		}
		
		//3. 线宽的有效性判断,范围为(0.00, 999]
		if(lineWidth <= 0 || lineWidth > 999)
		{
			return false;
		}
		
		//首先记录墨水的长度，宽度信息
		mLineWidth = lineWidth;
		
		//4. 墨水构造，返回false失败, 否则成功
		if(false == _BuildInk(linePoints))
		{
			return false;
		}

		// Stored only after a successful build, so a failed Init leaves the previous type and
		// length.
		mType = type;
		mInkLength = inkLength;

		return true;
	}//Init

	
	//描述: 构造墨水碰撞和显示
	//参数: List<Vector2> linePoints
	//返回值:  false:创建墨水失败 
	protected bool _BuildInk(List<Vector2> linePoints)
	{
		if(linePoints.Count < 2)
		{	
			return false;
		}

		//根据索引mLineStepDist, 过滤掉相邻比较近的数据的点，留下索引mLineStepDist的点列表
		float stepDist = mLineStepDist;
		// The full mLineWidth is used as the per-side offset.
		float halfLen = mLineWidth;

		List<Vector2>newlinePoints = new List<Vector2>();
		int index = 0;
		newlinePoints.Add(linePoints[0]);
		// A point is kept when it is at least stepDist from the last kept one. E.g. x = 0, 0.1,
		// 0.3, 0.35, 0.6 keeps 0, 0.3 and 0.6.
		for(int i = 1; i < linePoints.Count; i++)
		{
			float dist1 = Vector2.Distance(linePoints[index],linePoints[i]);
			//保留
			if(dist1 >= stepDist)
			{
				newlinePoints.Add(linePoints[i]);
				index = i;
			}
		}
		// The last input point is always appended, even if just kept, so the example above becomes
		// 0, 0.3, 0.6, 0.6.
		newlinePoints.Add(linePoints[linePoints.Count - 1]);

		linePoints=newlinePoints;
		// Three points guarantee the collinear pass below has an i1+1 to read on its first step.
		if(linePoints.Count < 3)
		{	
			return false;
		}
		
		//过滤掉那些共线的点 如果当前索引点 和 （前一个索引点 和 前一个点）的方向相同，则丢弃，只留下前一个索引点
		List<Vector2>newlinePoints2 = new List<Vector2>();
		int lastAddedIndex = 0;
		int i1 = 1;
		newlinePoints2.Add(linePoints[0]);
		while(true)
		{
			// dir1 points from the tested point back to the last corner, dir2 from the next point
			// back to the tested one; on a straight run their dot is 1.
			Vector2 dir1 = linePoints[lastAddedIndex] - linePoints[i1];
			Vector2 dir2 = linePoints[i1] - linePoints[i1+1];
			dir1.Normalize();
			dir2.Normalize();
			float dot1 = Vector2.Dot(dir2, dir1);
			float radian = 1.0f / 180.0f * Mathf.PI;			
			// A point is skipped when 1 - dot is below π/180 (about 0.0175), i.e. when the bend
			// there is under roughly 10.7 degrees.
			if(radian >= 0 && (1 - dot1) < radian)
			{
				i1++;
			}
			else
			{
				//判断上一个点与该点是否相同
				int newlinePoints2_index = newlinePoints2.Count - 1;
				// At a bend the point is added unless it equals the last added one, the following
				// point is added too, and the bend becomes the reference for the next test.
				if(newlinePoints2[newlinePoints2_index].x != linePoints[i1].x || newlinePoints2[newlinePoints2_index].y != linePoints[i1].y)
					newlinePoints2.Add(linePoints[i1]);				
				newlinePoints2.Add(linePoints[i1 + 1]);
				lastAddedIndex = i1;
				i1++;
			}
			if(i1 + 1 >= linePoints.Count)
			{
				//判断上一个点与该点是否相同
				if(newlinePoints2.Count <= 1 || (newlinePoints2[newlinePoints2.Count - 1].x != linePoints[linePoints.Count - 1].x || newlinePoints2[newlinePoints2.Count - 1].y != linePoints[linePoints.Count - 1].y))
				newlinePoints2.Add(linePoints[linePoints.Count - 1]);
				break;
			}
		}
		//去掉最后一个近似的点
		int sz = newlinePoints2.Count - 1;
		float dist3 = Vector2.Distance(newlinePoints2[sz], newlinePoints2[sz - 1]);
		bool isInkMoreThanTowPoints = newlinePoints2.Count > 2;
		bool isDist3NearLineStepDist = dist3 <= stepDist;
		// The tail is dropped only if it lies within stepDist of its neighbour and at least two
		// points remain.
		bool isNeedRemoveIndexPt = isInkMoreThanTowPoints && isDist3NearLineStepDist;
		if(isNeedRemoveIndexPt)
		{
			newlinePoints2.RemoveAt(newlinePoints2.Count - 1);
		}
		linePoints=newlinePoints2;   //保存主干点集合
		
		// topLeft tracks min x and max y, downRight max x and min y; object and body move to the
		// box centre, e.g. x 0..4 and y 1..3 give (2, 2).
		Vector2 topLeft = newlinePoints2[0];
		Vector2 downRight= newlinePoints2[0];
		foreach(Vector2 pos in linePoints)
		{
			if(pos.x < topLeft.x)
			{
				topLeft.x = pos.x;
			}
			
			if(pos.y > topLeft.y)
			{
				topLeft.y = pos.y;
			}
			
			if(pos.x > downRight.x)
			{
				downRight.x = pos.x;
			}
			
			if(pos.y < downRight.y)
			{
				downRight.y = pos.y;
			}
		}//计算包围盒
		//设置墨水UNITY坐标
		Vector3 pos1 = new Vector3(topLeft.x + (downRight.x - topLeft.x)*0.5f, downRight.y + (topLeft.y - downRight.y)*0.5f, 0);
		transform.position = pos1;
		mBody.Position =  new Microsoft.Xna.Framework.FVector2(pos1.x, pos1.y);

		//**局部坐标系下所有相对坐标
		for(int i = 0; i < linePoints.Count; i++)
		{
			// Points become relative to that centre, so mesh vertices and fixtures are in local
			// space.
			linePoints[i] = new Vector2(linePoints[i].x - pos1.x, linePoints[i].y - pos1.y);		
		}
		
		
		//切割线宽，头并尾,分离点对
		List<CutBone> borders = new List<CutBone>();
		{
			int size = linePoints.Count;
			CutBone lineInfo;
			for(int i=0;i<size - 1;++i)//少一条折线
			{
				int startIndex = i;
				int endIndex = i+1;
				lineInfo.mStartPos = linePoints[startIndex];
				lineInfo.mEndPos = linePoints[endIndex];				
				Vector2 dir = lineInfo.mStartPos - lineInfo.mEndPos;
				dir.Normalize();
				FVector2 dir2 = new FVector2(dir.x, dir.y);
				// Crossing the unit direction with a scalar turns it a quarter turn, giving the
				// segment's normal.
				dir2 = MathUtils.Cross(dir2,+1f);
				dir2.Normalize();
				dir.x = dir2.X;
				dir.y = dir2.Y;
				lineInfo.mVec = dir;
				
				borders.Add(lineInfo);
			}
		}//切割线宽，头并尾
		
		//4. border偏移构造矩形
		//底层自己带顺序调整，所以可以乱序，多边形的结构依次是上下左右边
		List<List<Vector2>>listPolygon = new List<List<Vector2>>();//碰撞件图形集合
		// Flat list of every quad, four corners per segment in the order start+, end+, end-,
		// start-, which _UpdateMesh splits into triangles four at a time.
		List<Vector2> borderPoints=new List<Vector2>();
		for(int i = 0; i < borders.Count; i++)
		{
			//初始化墨水多边形
			Vector2 offsetPos = borders[i].mStartPos+borders[i].mVec*halfLen;
			borderPoints.Add(offsetPos);
			offsetPos = borders[i].mEndPos + borders[i].mVec * halfLen;
			borderPoints.Add(offsetPos);
			offsetPos = borders[i].mEndPos + borders[i].mVec * -1*halfLen;
			borderPoints.Add(offsetPos);
			offsetPos = borders[i].mStartPos + borders[i].mVec * -1*halfLen;
			borderPoints.Add(offsetPos);	
			
			//碰撞件图形
			List<Vector2>collideborderPoints=new List<Vector2>();
			// The collision quad uses the same corners in reverse winding.
			offsetPos = borders[i].mStartPos + borders[i].mVec * -1*halfLen;
			collideborderPoints.Add(offsetPos);
			offsetPos = borders[i].mEndPos + borders[i].mVec * -1*halfLen;
			collideborderPoints.Add(offsetPos);
			offsetPos = borders[i].mEndPos + borders[i].mVec * halfLen;
			collideborderPoints.Add(offsetPos);
			offsetPos = borders[i].mStartPos + borders[i].mVec * halfLen;
			collideborderPoints.Add(offsetPos);			
			
			listPolygon.Add(collideborderPoints);
		}
					
		
		//显示网格数据
		bool ret = _UpdateMesh(linePoints, borderPoints);
		
		//**减少墨水头尾端点，和碰撞壳保持一致，补偿刚体物理属性和显示的距离差距**//
		float dist5;
		// The mesh has already been built from the untrimmed points; the trimming below changes
		// only the list passed to _UpdateCollidePolygon.
		Vector2 dir5 = linePoints[0] - linePoints[1];
		dir5.Normalize();
		dist5 = Vector2.Distance(linePoints[1], linePoints[0]);
		//先考虑细线
		float detailLine = dist5;
		// A first segment shorter than 0.5 loses its start point; a longer one is shortened by 0.5
		// at its start, e.g. 1.2 becomes 0.7.
		if(detailLine < 0.5f)
		{
			//细线清除，留下旧的进行补偿
			linePoints.RemoveAt(0);
		}
		else //补偿
		{
			detailLine -= 0.5f;
			linePoints[0]=linePoints[1]+dir5*detailLine;
		}
		
		// Too few points after trimming fails the build, although the mesh was already written.
		if(linePoints.Count < 2)
		{
			return false;
		}			
		
		int lastIndex = linePoints.Count - 1;
		Vector2 dir6 = linePoints[lastIndex] - linePoints[lastIndex - 1];
		dir6.Normalize();
		float dist6 = Vector2.Distance(linePoints[lastIndex - 1], linePoints[lastIndex]);
		
		//先考虑细线
		detailLine=dist6;
		if(detailLine < 0.5f)
		{
			//细线清除，留下旧的进行补偿
			linePoints.RemoveAt(lastIndex);
		}
		else //补偿
		{
			//补偿
			detailLine-=0.5f;
			linePoints[lastIndex]=linePoints[lastIndex-1]+dir6*detailLine;
		}
		
		bool ret2 = _UpdateCollidePolygon(listPolygon, linePoints);
				
		return ret2 && ret;		
	}//BuildInk
	

	protected bool _UpdateCollidePolygon(List<List<Vector2>>collidePolygons, List<Vector2> penetrateLinePoints)
	{
		if(null == mBody)
		{			
			return false;
		}
		// Comparing with false uses Unity's object-to-bool conversion, so a destroyed component
		// also fails here.
		if(false == mDefaultShape)
		{			
			return false;
		}
		List<FarseerPhysics.Common.Vertices> vertices3 = new List<FarseerPhysics.Common.Vertices>();

		int size2= collidePolygons.Count;//墨水边界有多少多边形

		//修改默认碰撞节点的包围尖角
		List<Vector2> tmpPoints = collidePolygons[0];

		// Moves the shape component's four polygon point transforms onto the first segment's quad,
		// which needs at least one quad and four PolygonPoints.
		mDefaultShape.PolygonPoints[0].localPosition=new Vector3(tmpPoints[0].x, tmpPoints[0].y, 0);
		mDefaultShape.PolygonPoints[1].localPosition=new Vector3(tmpPoints[1].x, tmpPoints[1].y, 0);
		mDefaultShape.PolygonPoints[2].localPosition=new Vector3(tmpPoints[2].x, tmpPoints[2].y, 0);
		mDefaultShape.PolygonPoints[3].localPosition=new Vector3(tmpPoints[3].x, tmpPoints[3].y, 0);

		for (int i= 0; i < size2; i++)
		{
			FarseerPhysics.Common.Vertices verticesTemp = new FarseerPhysics.Common.Vertices();

			foreach(Vector2 pt in collidePolygons[i])
			{
				verticesTemp.Add(new FVector2(pt.x, pt.y));
			}
			vertices3.Add(verticesTemp);
		}//建立每个碰撞多边形
		//增加碰撞形状
		List<FarseerPhysics.Dynamics.Fixture> fixtureList = FarseerPhysics.Factories.FixtureFactory.AttachCompoundPolygon(vertices3, mDefaultShape.Density, mBody);
		//设置 碰撞属性和类型
		foreach(Fixture f in fixtureList)
		{
			// Every new fixture takes its category and mask from the collision group cached in
			// Start.
			f.CollisionCategories = mFSCollisionGroup.BelongsTo;
			f.CollidesWith=mFSCollisionGroup.CollidesWith;
		}
		return true;
	}//_UpdateCollidePolygon


	protected void _ClearMesh()
	{
	
	}

	protected bool _UpdateMesh(List<Vector2> linePoints, List<Vector2>renderVertices)
	{
		//清空
		mMeshBase.Clear();
		
		
		//构造渲染节点
		//墨水中心主干点集合
		//墨水边界有多少多边形
		float halfLen = mLineWidth;
			
		// 三角形
		Vector2[] DotVer = 
		{
				new Vector2(+0.0f , 0.0f),
				new Vector2(+0.5f , 0.0f),
				new Vector2(+0.35f ,+0.35f),
				new Vector2(+0.0f , 0.5f),
				new Vector2(-0.35f , +0.35f),
				new Vector2(-0.5f ,  0.0f),
				new Vector2(-0.35f , -0.35f),
				new Vector2(0.0f , -0.5f),
				new Vector2(+0.35f , -0.35f)
		};
		// Normalizing makes the eight rim offsets unit directions while the zero centre stays
		// zero; scaling then gives an octagon of radius mLineWidth around each centre point,
		// rounding the joints.
		for(int i = 0; i < 9; i++)
		{
			DotVer[i].Normalize();
			DotVer[i] = DotVer[i]*halfLen;
		}
		
		//构造墨水,顶点存储顺序: 多点集合  + (9个点打包一个圆)
		int total = renderVertices.Count +  linePoints.Count * 9;
		// All quad corners come first, then nine per centre point; e.g. four points give three
		// quads, so 12 + 36 = 48 vertices.
		Vector3[] Vertices = new Vector3[total];
		int vertices_index = 0;
		for(int i = 0; i < renderVertices.Count; i++)
		{
			//顶点赋值
			Vertices[vertices_index].x = renderVertices[i].x;
			Vertices[vertices_index].y = renderVertices[i].y;
			Vertices[vertices_index].z = 0.0f;
			vertices_index++;
		}//for
		
		for(int i = 0; i <linePoints.Count; i++)
		{
			//顶点赋值
			for(int k = 0; k < 9; k++)
			{
				Vertices[vertices_index].x = linePoints[i].x + DotVer[k].x;
				Vertices[vertices_index].y = linePoints[i].y + DotVer[k].y;
				Vertices[vertices_index].z = 0.0f;
				vertices_index++;
			}
		}//
		
		mMeshBase.vertices=Vertices;
		
		//4.顶点次序关联
		int[] triangles2 = new int[(renderVertices.Count/4)*6 +  linePoints.Count*24];
		
		//四边形的绑定顺序建立关系+（ x(x+1)  (x+3)+(x+3)(x+1)(x+2) =》 3 1 0 , 3 2 1）
		int index = 0;
		// Each quad is split along its corner 1 to corner 3 diagonal into two triangles.
		for(int i = 0;i<renderVertices.Count;i+=4)
		{
			triangles2[index] = i+1;
			index++;
			triangles2[index] = i+3;
			index++;
			triangles2[index] = i+0;
			index++;
			triangles2[index] = i+1;
			index++;
			triangles2[index] = i+2;
			index++;
			triangles2[index] = i+3;
			index++;
		}
		{
			//中心圆顺序绑定关系
			int[] circle_indexs = 
			{   
				0 , 2 , 1,   //优弧中间
				0 , 3 , 2,   
				0 , 4 , 3,   
				0 , 5 , 4,   
				0 , 6 , 5,  
				0 , 7 , 6,   
				0 , 8 , 7,   
				0 , 1 , 8 }; //劣弧中间
			// 每一个圆占用 8个三角形，每个三角3个顶点，8*3=24
			for(int i = 0 ;i < linePoints.Count; i++)
			{
				for(int j = 0; j < 3*8; j++)
				{
					// Circle indices are offset past the quad corners, making a fan of eight
					// triangles around each centre vertex; the example above needs 18 + 96 = 114
					// indices.
					triangles2[index] = renderVertices.Count + i * 9 + circle_indexs[j];
					index++;
				}			
			}
		}
		
		mMeshBase.triangles = triangles2;
		
		Vector2[] UVMap = new Vector2[total];
		for(int i = 0; i < total; i++)
		{
			// UVs are the local x and y, so the texture is placed by object-space position.
			UVMap[i].x = mMeshBase.vertices[i].x;
			UVMap[i].y= mMeshBase.vertices[i].y;
			UVMap[i]*=mUVScale;				
		}	
		mMeshBase.uv = UVMap;
		//颜色
		Color[] color3s= new Color[total];
		{
			for(int i = 0; i < total; i++)
			{
				color3s[i] = Color.white;
			}
			Color32[] color3 = new Color32[total];	
			for(int i = 0; i < total; i++)
			{
				color3[i].r = 255;
				color3[i].g = 255;
				color3[i].b = 255;
				color3[i].a = 255;
			}
			mMeshBase.colors = color3s;
			// Assigned after colors, with the same white, full-alpha values.
			mMeshBase.colors32 = color3;
		}
		mMeshBase.RecalculateNormals();
			
		return true;
	
	}//_UpdateMesh



}// public class Ink : MonoBehaviour
}//namespace Origin
