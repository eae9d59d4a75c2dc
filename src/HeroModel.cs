/*
 * A hero from the hero table: id (1001 and up), name, prefab (under Prefabs/Hero/), attack mode,
 * speciality, speed, jump, three skill ids and the effect ids played on each operation state.
 */
using System.Collections.Generic;
using GALNELOR;

public class HeroModel
{
    public int Id { get; private set; }
    public string Name { get; private set; }
    public string PrefabName { get; private set; }
    public HeroAttackMode AttackMode { get; private set; }
    public HeroSpeciality Speciality { get; private set; }
    public int Speed { get; private set; }
    public int Jump { get; private set; }
    public int Skill_1 { get; private set; }
    public int Skill_2 { get; private set; }
    public int Skill_3 { get; private set; }
    public Dictionary<OperationStateCode, int> EffectFXs { get; private set; }

    public HeroModel(HeroStruct item)
    {
        Id = item.id;
        Name = item.name;
        PrefabName = item.prefabName;
        AttackMode = item.attackMode;
        Speciality = item.speciality;
        Speed = item.speed;
        Jump = item.jump;
        Skill_1 = item.skill_1;
        Skill_2 = item.skill_2;
        Skill_3 = item.skill_3;
        EffectFXs = item.effectFXs;
    }
}
