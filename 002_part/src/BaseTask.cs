public class BaseTask {
}
