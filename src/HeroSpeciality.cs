/*
 * A hero's speciality, read as a number from the hero table. No speciality is named by the code
 * yet.
 */
public enum HeroSpeciality
{
}
