-- Sample source database of one distributor: its sales lines, collected by the sample scheme.
DROP TABLE IF EXISTS xsmx;
CREATE TABLE xsmx (
  djbh VARCHAR(20) NOT NULL PRIMARY KEY,
  djrq DATE NOT NULL,
  spdm VARCHAR(20) NOT NULL,
  spmc VARCHAR(50) NOT NULL,
  sl INT NOT NULL,
  je DECIMAL(12,2) NOT NULL
);
INSERT INTO xsmx VALUES
  ('XS001', CURDATE() - INTERVAL 1 DAY, 'SP01', '感冒灵颗粒', 10, 125.00),
  ('XS002', CURDATE() - INTERVAL 1 DAY, 'SP02', '维生素C片', 5, 42.50),
  ('XS003', CURDATE() - INTERVAL 3 DAY, 'SP01', '感冒灵颗粒', 2, 25.00),
  ('XS004', CURDATE() - INTERVAL 40 DAY, 'SP03', '板蓝根', 7, 70.00);
