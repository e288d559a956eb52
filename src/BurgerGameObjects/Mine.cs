/*
 * Implements the mine obstacle. When hit, Activate puts a random color ball at the mine's slot and
 * fills each empty neighbouring slot in its own row and in the rows above and below, then destroys
 * the mine.
 */
using UnityEngine;

namespace BurgerGameObjects
{
    class Mine : DifficultObject
    {
        public void Init()
        {
            objectType = ObjectType.MINE;
            base.Init();
        }

        public void Activate()
        {
            SoundManager.SetSound(37);
            base.Activate();
            SplashRandomBalls();
        }

        void SplashRandomBalls(){
            print("ACTIVATE");
            ChipRow row = transform.parent.GetComponent<ChipRow>();

            ColorBurger.Create(transform.localPosition, transform.parent, ColorBurger.GenerateBurgerColor());

            // Same-row neighbours are one WIDTH_OFFSET away, while the slots in the adjacent rows
            // lie UNEVEN_OFFSET to either side.
            Vector3 left = (transform.localPosition - new Vector3(ChipRow.WIDTH_OFFSET, 0)); 
            Vector3 right = (transform.localPosition + new Vector3(ChipRow.WIDTH_OFFSET, 0)); 

            Vector3 otherLeft = (transform.localPosition - new Vector3(ChipRow.UNEVEN_OFFSET, 0)); 
            Vector3 otherRight = (transform.localPosition + new Vector3(ChipRow.UNEVEN_OFFSET, 0));



            ChipRow mainUpRow = null;
            // A mine in the top row gets a new row created above it.
            if(row.number < GameController.getRowsCount() - 1){ 
                mainUpRow = GameController.getRow(row.number + 1);
            }else{
                mainUpRow = GameController.createNextRow(row).GetComponent<ChipRow>();
            }           


            createBallIfNotExist(otherRight, mainUpRow);
            createBallIfNotExist(otherLeft, mainUpRow);
            
            // createBallIfNotExist skips a null row, so a missing lower row adds nothing.
            ChipRow mainDownRow = GameController.getRow(row.number - 1);
            
            createBallIfNotExist(otherRight, mainDownRow);
            createBallIfNotExist(otherLeft, mainDownRow);

            createBallIfNotExist(right, row);
            createBallIfNotExist(left, row);



            Destroy(gameObject);
        }

        void createBallIfNotExist(Vector3 localPosition, ChipRow row){



            // A ball is added only where the row has nothing at that position and x runs from 0 up
            // to but not including ballsCount times WIDTH_OFFSET, e.g. with 8 balls and offset 60,
            // x from 0 up to but not 480.
            if(row != null && row.findByPosition(localPosition) == null && (localPosition.x < (row.ballsCount) * ChipRow.WIDTH_OFFSET) && (localPosition.x >= 0) )
            {
                ColorBurger.Create(localPosition, row.transform, ColorBurger.GenerateBurgerColor());
            }

        }

    }
}
