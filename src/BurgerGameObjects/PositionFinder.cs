/*
 * Works out where a thrown piece settles among the chip rows, and which way a throwable bounces
 * off a reflecting object. FindPosition compares the throwable's world position with the target it
 * touched and picks one of six helpers. Each helper returns a PositionData holding a ChipRow and
 * an x-only local position inside it. The downward helpers may add a row through GameController,
 * while the upward ones give up when no row lies above. The two GetReflectionNormal overloads
 * raycast along the throw direction against the cannon's reflectable layer and return the surface
 * normal.
 */
using UnityEngine;
using BurgerGameObjects;

namespace BurgerGameObjects
{
    public class PositionFinder
    {
        /// <summary>
        /// Vertical tolerance for a side attachment, computed once when the class is first used;
        /// FindPosition compares the height gap against it.
        /// </summary>
        private static float HORIZONTAL_SECTOR = 1470/Mathf.Sqrt(3964.25f);
        /// <summary>
        /// Chooses the row slot for an attaching throwable from where it sits relative to the
        /// target; PositionData stays empty only above a top-row target.
        /// </summary>
        public static PositionData FindPosition(Throwable throwable, BurgersGameObject target)
        {
            PositionData data = new PositionData();
            Vector3 throwablePosition = ((BurgersGameObject)throwable).transform.position;
            Vector3 targetPosition = target.transform.position;
            // The target must be a child of an object carrying ChipRow, because every helper below
            // works from that row's number.
            ChipRow row = target.transform.parent.GetComponent<ChipRow>();

            // Within the horizontal band, the throwable attaches beside the target, one slot of 58
            // local units to the left or right when no piece holds that slot.
            if (Mathf.Abs(throwablePosition.y - targetPosition.y) - HORIZONTAL_SECTOR <= 0 && row.findByPosition((throwablePosition.x < targetPosition.x ? AttachToLeft(target, row) : AttachToRight(target, row)).localPosition) == null)
            {
                // The side is chosen again with the same test used in the condition, so at equal x
                // the piece goes to the right.
                if (throwablePosition.x < targetPosition.x)
                {
                    data = AttachToLeft(target, row);
                }
                else 
                {
                    data = AttachToRight(target, row);
                }
            }           
            else if (throwablePosition.x <= targetPosition.x && throwablePosition.y <= targetPosition.y)
            {
                // Reached when the height gap exceeds the band or the side slot is taken. Equal x
                // or equal y count as left and below, so a piece level with the target whose side
                // slot is filled drops to the row beneath.
                data = AttachToLeftDown(target, row);
            }
            else if (throwablePosition.x > targetPosition.x && throwablePosition.y <= targetPosition.y)
            {
                data = AttachToRightDown(target, row);
            }
            else if (throwablePosition.x <= targetPosition.x && throwablePosition.y > targetPosition.y)
            {
                data = AttachToLeftTop(target, row);
            }
            else if (throwablePosition.x > targetPosition.x && throwablePosition.y > targetPosition.y)
            {
                data = AttachToRightTop(target, row);
            }
            return data;

        }

        private static PositionData AttachToLeft(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();
            data.row = targetRow;
            // Only local x is set; y and z stay 0.
            data.localPosition = new Vector3(target.transform.localPosition.x - ChipRow.WIDTH_OFFSET, 0, 0);
            return data;
        }
        private static PositionData AttachToRight(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();
            data.row = targetRow;
            data.localPosition = new Vector3(target.transform.localPosition.x + ChipRow.WIDTH_OFFSET, 0, 0);
            return data;
        }
        private static PositionData AttachToLeftDown(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();

            // A target at local x 0 has no lower-left slot, so the request is mirrored to the
            // lower right. That helper mirrors back only at nine slot widths, so the two never
            // bounce between each other.
            if (target.transform.localPosition.x == 0)
            {
                return AttachToRightDown(target, targetRow);
            }
            // The row below is number + 1. If it exists it is reused; otherwise
            // GameController.createNextRow builds it from the target row and its ChipRow component
            // is taken.
            if (targetRow.number < GameController.getRowsCount() - 1)
            {
                ChipRow row = GameController.getRow(targetRow.number + 1);
                data.row = row;
                // The new x is shifted by ChipRow.UNEVEN_OFFSET rather than a full slot width, the
                // same shift the upward helpers use.
                data.localPosition = new Vector3(target.transform.localPosition.x - ChipRow.UNEVEN_OFFSET, 0, 0);
            }
            else
            {
                GameObject row = GameController.createNextRow(targetRow);
                data.row = row.GetComponent<ChipRow>();
                data.localPosition = new Vector3(target.transform.localPosition.x - ChipRow.UNEVEN_OFFSET, 0, 0);
            }
            return data;
        }
        private static PositionData AttachToRightDown(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();
            // The rightmost slot is taken as local x equal to nine WIDTH_OFFSET steps, for example
            // 522 when a slot is 58 wide; such a target is mirrored to the lower left.
            if (target.transform.localPosition.x / ChipRow.WIDTH_OFFSET == 9)
            {
                return AttachToLeftDown(target, targetRow);
            }
            if (targetRow.number < GameController.getRowsCount() - 1)
            {
                ChipRow row = GameController.getRow(targetRow.number + 1);
                data.row = row;
                data.localPosition = new Vector3(target.transform.localPosition.x + ChipRow.UNEVEN_OFFSET, 0, 0);
            }
            else
            {
                GameObject row = GameController.createNextRow(targetRow);
                data.row = row.GetComponent<ChipRow>();
                data.localPosition = new Vector3(target.transform.localPosition.x + ChipRow.UNEVEN_OFFSET, 0, 0);
            }
            return data;
        }
        private static PositionData AttachToLeftTop(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();
            // Unlike the downward helpers, no row is ever created above, so a null from getRow
            // ends the attempt.
            ChipRow row = GameController.getRow(targetRow.number - 1);
            if (row == null)
                return new PositionData();
            else
            {
                data.row = row;
                data.localPosition = new Vector3(target.transform.localPosition.x - ChipRow.UNEVEN_OFFSET, 0, 0);
                return data;
            }
        }
        private static PositionData AttachToRightTop(BurgersGameObject target, ChipRow targetRow)
        {
            PositionData data = new PositionData();
            ChipRow row = GameController.getRow(targetRow.number - 1);
            if (row == null)
                return new PositionData();
            else
            {
                data.row = row;
                data.localPosition = new Vector3(target.transform.localPosition.x + ChipRow.UNEVEN_OFFSET, 0, 0);
                return data;
            }
        }
        /// <summary>
        /// Casts an unbounded ray from the throwable's current position along its throwDir that
        /// hits only colliders in Cannon.instance.reflectableLayer. The first hit's normal is
        /// printed and returned, and a miss gives Vector3.zero.
        /// </summary>
        public static Vector3 GetReflectionNormal(Throwable throwable, Reflectable reflectable)
        {
            RaycastHit hit;
            Vector3 dir = throwable.throwDir;
            Ray ray = new Ray(throwable.gameObject.transform.position, dir);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, (int)Cannon.instance.reflectableLayer))
            {
                MonoBehaviour.print("reflected"+hit.normal);
                return hit.normal;
            }
            MonoBehaviour.print("reflected2");
            return Vector3.zero;
        }
        /// <summary>
        /// Same raycast as the overload above, but limited to length units and without logging; a
        /// hit beyond that distance counts as a miss and returns Vector3.zero.
        /// </summary>
        public static Vector3 GetReflectionNormal(Throwable throwable, Reflectable reflectable, float length)
        {
            RaycastHit hit;
            Ray ray = new Ray(throwable.gameObject.transform.position, throwable.throwDir);
            if (Physics.Raycast(ray, out hit, length, (int)Cannon.instance.reflectableLayer))
            {
                return hit.normal;
            }
            return Vector3.zero;
        }


    }
}
