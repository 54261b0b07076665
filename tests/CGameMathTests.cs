/*
 * Checks two CGameMath helpers: StringToVec3 reads back a Vector3 written by ToString, and
 * LookAtTarget turns a facing fully toward a target at weight 1, partly at 0.5, and not at all
 * from the target's own position.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace XNA_TANK.Tests
{
    public class CGameMathTests
    {
        [Fact]
        public void StringToVec3_ReadsTheVectorStringsThatTheTanksStore()
        {
            Vector3 v = new Vector3(19.477f, -2.668f, 59.367f);

            Assert.Equal(v, CGameMath.StringToVec3(v.ToString()));
        }

        [Fact]
        public void LookAtTarget_TurnsFullyOrPartlyTowardTheTarget()
        {
            Vector3 target = new Vector3(850, 0, 0);
            Quaternion facing = CGameMath.LookAtTarget(Vector3.Zero, target, Quaternion.Identity, 1.0f);
            Vector3 forward = Vector3.Transform(Vector3.Forward, facing);
            // The rotated Forward must equal the unit vector from the target back to the position,
            // (-1, 0, 0) here.
            Assert.True(Vector3.Distance(Vector3.Normalize(Vector3.Zero - target), forward) < 1e-4f, forward.ToString());

            Quaternion half = CGameMath.LookAtTarget(Vector3.Zero, target, Quaternion.Identity, 0.5f);
            // Turn angle is 2·acos(|dot|); Abs treats q and -q alike, and Min keeps rounding past
            // 1 from making acos NaN.
            float turned = 2 * (float)Math.Acos(Math.Min(1f, Math.Abs(Quaternion.Dot(Quaternion.Identity, Quaternion.Normalize(half)))));
            Assert.InRange(turned, 0.1f, MathHelper.Pi - 0.1f);

            Assert.Equal(half, CGameMath.LookAtTarget(target, target, half, 1.0f));   // at the target itself: no NaN, no turn
        }
    }
}
