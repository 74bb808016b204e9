/*
 * Holds five position values as settable properties; only Hold_First_Pos is a float.
 */
namespace Valrolor.Cyvelin.DataLayer.Models;

public class Positions
{
    public int Hold_End_Pos { get; set; }
    public float Hold_First_Pos { get; set; }
    public int End_Pos { get; set; }
    public int hold_pos_loc { get; set; }
    public int hold_first_pos_loc { get; set; }
}
