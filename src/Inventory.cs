/*
 * Plain data record for one inventory entry, with ItemID, Star, Exp, Options and Count fields.
 */
using AlsaVik;

public class Inventory
{
    public xDataInt ItemID;
    public int Star;
    public int Exp;
    public xDataFloat[] Options;
    public int Count;
}
