/// <summary>
/// Pairs a MonsterModel with hit points that start at the model's Hp.
/// </summary>
public class ArenaMonsterModel
{
    public MonsterModel MonsterModel;
    public int currentHp;

    public ArenaMonsterModel()
    {
    }

    public ArenaMonsterModel(MonsterModel model)
    {
        this.MonsterModel = model;
        this.currentHp = model.Hp;
    }
}
