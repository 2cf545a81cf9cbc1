/// <summary>
/// Describes a level goal: a target type, three integer values, and optional awards for three and
/// two stars. Null award arguments leave those fields null; AwardsData defaults to AwardType.None.
/// </summary>
public class AwardsData {
	public AwardType type = AwardType.None;
	public AwardsData(AwardType t) {
		type = t;
	}

	public AwardsData() {
	}
}

public class GameTargetData {
	public AwardsData awardData_3stars;
	public AwardsData awardData_2stars;

	public GameTargetType targetType = GameTargetType.none;
	public int level1_value, level2_value, level3_value;

	public GameTargetData(GameTargetType t, int v1, int v2, int v3, AwardsData a3 = null, AwardsData a2 = null) {
		if (a3 != null) {
			awardData_3stars = a3;
		}
		if (a2 != null) {
			awardData_2stars = a2;
		}
		level1_value = v1;
		level2_value = v2;
		level3_value = v3;
		targetType = t;
	}

	public GameTargetData() {
	}
}
