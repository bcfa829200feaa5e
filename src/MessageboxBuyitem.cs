/*
 * Messagebox subclass with only an empty constructor and no members.
 */
using AlsaVik;

public class MessageboxBuyitem : Messagebox
{
    public MessageboxBuyitem()
    {

    }
     
}
