public class Ball14 : DefaultBall
{
}
