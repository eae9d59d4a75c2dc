/*
 * One row of the hero table as the parser fills it, field by field, before HeroModel is built.
 */
using System.Collections.Generic;
using GALNELOR;

public struct HeroStruct
{
    public int id;
    public string name;
    public string prefabName;
    public HeroAttackMode attackMode;
    public HeroSpeciality speciality;
    public int speed;
    public int jump;
    public int skill_1;
    public int skill_2;
    public int skill_3;
    public Dictionary<OperationStateCode, int> effectFXs;
}
