using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// The ink system's pointer: while enabled, a stroke of mouse button 0 gathers world points.
    /// A stroke that starts on an ink (or any stroke when only erasing is allowed) erases the inks
    /// it passes over; otherwise, with drawing allowed, its points become an ink on release.
    /// </summary>
    public class InkOperator
    {
        private InkComponent mInkSys;
        private bool mIsEnabled = true;
        private InkOperCmd mCmd = InkOperCmd.All;

        private bool mIsStroking = false;
        private bool mIsErasing = false;
        private List<Vector2> mPoints = new List<Vector2>();
        private float mLength = 0;

        public InkOperator(InkComponent inkSys)
        {
            mInkSys = inkSys;
        }

        // Turning input off drops the stroke in progress.
        public void Enable(bool b)
        {
            mIsEnabled = b;
            if (b == false)
            {
                Cancel();
            }
        }

        public void EnableOperCmd(InkOperCmd cmd)
        {
            mCmd = cmd;
        }

        public bool IsDrawEnabled()
        {
            return mIsEnabled && (mCmd == InkOperCmd.All || mCmd == InkOperCmd.Draw);
        }

        public bool IsEraseEnabled()
        {
            return mIsEnabled && (mCmd == InkOperCmd.All || mCmd == InkOperCmd.Erase);
        }

        public void Cancel()
        {
            mIsStroking = false;
            mPoints.Clear();
            mLength = 0;
            mInkSys.ShowInkBall(false);
        }

        // Called by InkComponent.Update once a frame.
        public void Update()
        {
            if (mIsEnabled == false || Camera.main == null)
            {
                return;
            }
            // the pointer on the plane z = 0
            Vector3 screenPos = Input.mousePosition;
            screenPos.z = -Camera.main.transform.position.z;
            Vector2 pos = Camera.main.ScreenToWorldPoint(screenPos);

            if (Input.GetMouseButtonDown(0))
            {
                mIsErasing = IsEraseEnabled() && (mCmd == InkOperCmd.Erase || mInkSys.GetInkAt(pos) != null);
                if (mIsErasing == false && IsDrawEnabled() == false)
                {
                    return;
                }
                mIsStroking = true;
                mPoints.Clear();
                mLength = 0;
            }
            if (mIsStroking == false)
            {
                return;
            }

            if (Input.GetMouseButton(0))
            {
                if (mPoints.Count > 0)
                {
                    mLength += Vector2.Distance(mPoints[mPoints.Count - 1], pos);
                }
                mPoints.Add(pos);
                // the tip shows once the pointer moves: a tap is left to the player
                if (mLength > 0)
                {
                    mInkSys.ShowInkBall(true);
                    mInkSys.MoveInkBall(pos);
                }
                if (mIsErasing)
                {
                    mInkSys.EraseInkAt(pos);
                }
                else if (mInkSys.IsNoDrawInkAt(pos))
                {
                    // no stroke over a no-draw-ink area
                    Cancel();
                }
            }
            else
            {
                if (mIsErasing == false)
                {
                    mInkSys.DrawInk(new List<Vector2>(mPoints), mLength);
                }
                Cancel();
            }
        }
    }
}
