/// <summary>
/// One entry of UserModel.userPusherCoins, holding six double fields p_x to r_z.
/// </summary>
public class PusherCoinModel
{
    public double p_x;

    public double p_y;

    public double p_z;

    public double r_x;

    public double r_y;

    public double r_z;
}
