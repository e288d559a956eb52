/*
 * Serializable list of placed level objects; ToObjectEntity turns one scene object into a record
 * of position, id and one type-specific value.
 */
using System.Collections.Generic;
using BurgerGameObjects;
using UnityEngine;
using System.Xml.Serialization;

public class LevelObjectsEntity
{    
    [XmlArray]
    public List<ObjectEntity> entities;

    public static ObjectEntity ToObjectEntity(BurgersGameObject burgersObject)
    {
        ObjectEntity entity = new ObjectEntity();
        // Sums the parent's and the object's own local positions, giving a point relative to the
        // parent's parent.
        entity.lPos = burgersObject.transform.parent.localPosition + burgersObject.transform.localPosition;
        entity.oId = burgersObject.GetId();
        // aOffs holds a cannon's time offset, a triangle's animation speed or a rect trampoline's
        // z rotation; other objects keep the default.
        if (burgersObject.GetComponent<CoreCannon>() != null)
        {
            entity.aOffs = burgersObject.GetComponent<CoreCannon>().timeOffset;
        }
        else if (burgersObject.GetComponent<TriangleTrampoline>() != null)
        {
            entity.aOffs = burgersObject.GetComponent<TriangleTrampoline>().speed;
        }
        else if (burgersObject.GetComponent<RectTrampoline>() != null)
        {
            entity.aOffs = burgersObject.transform.localEulerAngles.z;
        }
            
        return entity;
    }
   
}
